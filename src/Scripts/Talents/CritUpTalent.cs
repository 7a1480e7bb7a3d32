/*
 * Adds a flat amount to critical strike chance while equipped and, in game, flashes the talent
 * each time the player crits. Both descriptions show the chance and the current crit damage
 * multiplier, falling back to 2x when there is no run manager.
 */
using UnityEngine.Events;

public class CritUpTalent : Talent
{
    public const float CRITICAL_STRIKE_INCREASE = 0.02f;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "Crit Up";
    public override string Description { get {
            var critMult = runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2.0f;
            return "Gain " + (100.0f * CriticalStrikeIncrease).ToString() + "% Critical Strike Chance. (Critical Strikes deal " + critMult.ToString() + "x damage)";
    }}
    protected override string GetLocalizedDescription()
    {
        var critMult = runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2.0f;
        return string.Format(base.GetLocalizedDescription(), 100.0f * CriticalStrikeIncrease, critMult);
    }
    protected virtual bool showProc => true;
    protected override bool canProcMultipleTimesInAFrame => false;
    public virtual float CriticalStrikeIncrease => CRITICAL_STRIKE_INCREASE;

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        // Subscribes only when the state is InGame and showProc is true; the rare variant turns
        // showProc off, so it adds no listener.
        if (game_state == GameState.InGame && showProc)
        {
            runManager.OnPlayerCrit.AddListener(new UnityAction(ProcTalent));
        }
    }

    public override void Equip()
    {
        // Unequip subtracts the same virtual value, so 0.02 is added and removed, or 0.04 for the
        // rare variant.
        runManager.CharacterSheet.CriticalStrikeChance += CriticalStrikeIncrease;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.CriticalStrikeChance -= CriticalStrikeIncrease;
    }
}
