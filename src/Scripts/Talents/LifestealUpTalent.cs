/*
 * Raises lifesteal chance while equipped and, once the state is InGame, flashes the talent
 * whenever the player lifesteals. There is no showProc switch here, so the rare variant also
 * subscribes.
 */
using UnityEngine;
using UnityEngine.Events;

public class LifestealUpTalent : Talent
{
    public const float LIFESTEAL_CHANCE_INCREASE = 0.02f;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "Lifesteal Up";
    /// <summary>
    /// 100 * 0.02 prints as 2, so the text reads 2%.
    /// </summary>
    public override string Description => "Increases Lifesteal Chance by " + (100.0f * LifestealChanceIncrease).ToString() + "% (Lifesteal heals 5 health on enemy kill)";
    protected override bool canProcMultipleTimesInAFrame => false;

    public virtual float LifestealChanceIncrease => LIFESTEAL_CHANCE_INCREASE;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * LifestealChanceIncrease);
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if (game_state == GameState.InGame)
        {
            runManager.OnPlayerLifestealed.AddListener(OnLifestealed);
        }
    }

    /// <summary>
    /// Adapts the event's attack and unit arguments to the parameterless ProcTalent; both arguments
    /// are ignored.
    /// </summary>
    public void OnLifestealed(Attack attack, Unit unit)
    {
        ProcTalent();
    }

    public override void Equip()
    {
        runManager.CharacterSheet.GetLifestealChance += LifestealChanceIncrease;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.GetLifestealChance -= LifestealChanceIncrease;
    }
}
