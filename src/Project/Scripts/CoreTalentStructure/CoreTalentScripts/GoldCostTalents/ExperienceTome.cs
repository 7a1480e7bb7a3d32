/*
 * Gold-cost talent that charges 50 gold and cuts the time between level ups by 3% of its current
 * value, with a one-second floor. Its descriptions show the live interval, and in the in-game
 * state it procs on every level-up event.
 */
using System.Linq;
using UnityEngine;

[Category("Core")]
public class ExperienceTomeTalent : GoldCostTalent
{
    private const float TIME_BETWEEN_LEVEL_UPS_REDUCTION = 0.03f;

    public override string ReferenceName
    {
        get
        {
            return "Experience Tome";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Reduces the time between Level Ups by " + (TIME_BETWEEN_LEVEL_UPS_REDUCTION * 100.0f) + "% (Currently: " + runManager.CharacterSheet.TimeBetweenLevelUps.ToString("0.0") + "s)";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Common;
    public override int GoldCost => 50;

    protected override string GetLocalizedDescription()
    {
        // Template slots: {0} cost, {1} percentage, {2} current interval to one decimal.
        return string.Format(base.GetLocalizedDescription(), GoldCost, (TIME_BETWEEN_LEVEL_UPS_REDUCTION * 100.0f), runManager.CharacterSheet.TimeBetweenLevelUps.ToString("0.0"));
    }

    public override void Equip()
    {
        base.Equip();

        // Example: 10.0s becomes 9.7s; at 1.02s the result 0.9894s is clamped up to 1.0s.
        float amount_to_reduce = runManager.CharacterSheet.TimeBetweenLevelUps * TIME_BETWEEN_LEVEL_UPS_REDUCTION;
        runManager.CharacterSheet.TimeBetweenLevelUps = Mathf.Max(runManager.CharacterSheet.TimeBetweenLevelUps - amount_to_reduce, 1.0f);
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);

        if (game_state == GameState.InGame)
        {
            runManager.OnPlayerLevelUp.AddListener(ProcTalent);
        }
    }
}
