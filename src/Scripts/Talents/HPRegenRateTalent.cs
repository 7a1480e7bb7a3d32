/*
 * Shortens the time between health regeneration ticks by a fraction of its current raw value and
 * remembers the removed amount so unequip can restore it. When showProc is true, the talent also
 * flashes on each regen tick in game.
 */
using UnityEngine.Events;

public class HPRegenRateTalent : Talent
{
    public const float TIME_BETWEEN_HP_TICKS_REDUCTION = 0.05f;
    /// <summary>
    /// Holds the exact seconds taken off by Equip, so Unequip adds back that same amount even if
    /// the raw value has changed since.
    /// </summary>
    float amountRemoved;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "HP Regeneration Up";
    public override string Description => "Increases Health Point Regeneration rate by " + (100.0f * TIME_BETWEEN_HP_TICKS_REDUCTION).ToString() + "%";

    public virtual float TimeBetweenHPTicksReduction => TIME_BETWEEN_HP_TICKS_REDUCTION;

    protected override bool canProcMultipleTimesInAFrame => false;
    protected virtual bool showProc => true;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100.0f * 0.05f).ToString());
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if (game_state == GameState.InGame && showProc)
        {
            runManager.OnPlayerHealthRegenererated.AddListener(new UnityAction(ProcTalent));
        }
    }

    public override void Equip()
    {
        // Example: a 2.0 s raw interval loses 2.0 * 0.05 = 0.1 s, leaving 1.9 s; a second copy
        // then removes 0.095 s.
        amountRemoved = runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks * TIME_BETWEEN_HP_TICKS_REDUCTION;
        runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks -= amountRemoved;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks += amountRemoved;
    }
}
