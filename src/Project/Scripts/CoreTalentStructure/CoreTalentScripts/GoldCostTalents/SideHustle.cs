/*
 * Gold-cost talent that charges 50 gold and adds 5 to gold per tick. Its descriptions show the
 * tick interval and the current per-tick gold, and in the in-game state it procs on each resource
 * regeneration.
 */
using UnityEngine;

[Category("Core")]
public class SideHustleTalent : GoldCostTalent
{
    private const int GOLD_PER_SECOND = 5;

    public override string ReferenceName
    { 
        get
        {
            return "Side Hustle";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "You gain " + GOLD_PER_SECOND + " Gold every " + runManager.CharacterSheet.TimeBetweenResourceTicks + " seconds (Currently: " + runManager.CharacterSheet.GoldPerTick + ")";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Common;
    public override int GoldCost => 50;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldCost, GOLD_PER_SECOND, runManager.CharacterSheet.TimeBetweenResourceTicks, runManager.CharacterSheet.GoldPerTick);
    }

    public override void Equip()
    {
        base.Equip();
        // Additive, so copies stack: two copies on 0 give 10, and a Marketing Push learnt later
        // multiplies the whole total.
        runManager.CharacterSheet.GoldPerTick += GOLD_PER_SECOND;
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);

        if(game_state == GameState.InGame)
        {
            runManager.OnPlayerResourceRegenererated.AddListener(ProcTalent);
        }
    }
}
