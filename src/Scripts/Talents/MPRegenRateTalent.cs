/*
 * Shortens the time between resource regeneration ticks by a tenth of its current raw value and
 * restores the stored amount on unequip. In game, when showProc is true, the talent flashes on
 * every resource regen tick.
 */
using UnityEngine.Events;

public class MPRegenRateTalent : Talent
{
    public const float TIME_BETWEEN_MP_TICKS_REDUCTION = 0.1f;
    /// <summary>
    /// Seconds taken off by Equip, kept so Unequip adds back exactly that amount.
    /// </summary>
    float amountRemoved;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "MP Regeneration Up";
    public override string Description => "Increases Magic Point Regeneration rate by " + (100.0f * TimeBetweenMPTicksReduction).ToString() + "%";

    public virtual float TimeBetweenMPTicksReduction => TIME_BETWEEN_MP_TICKS_REDUCTION;

    protected override bool canProcMultipleTimesInAFrame => false;
    protected virtual bool showProc => true;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100.0f * TimeBetweenMPTicksReduction).ToString());
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if (game_state == GameState.InGame && showProc)
        {
            runManager.OnPlayerResourceRegenererated.AddListener(new UnityAction(ProcTalent));
        }
    }

    public override void Equip()
    {
        // Example: a 3.0 s raw interval loses 0.3 s, leaving 2.7 s; a second copy then removes
        // 0.27 s.
        amountRemoved = runManager.CharacterSheet.rawTimeBetweenResourceTicks * TIME_BETWEEN_MP_TICKS_REDUCTION;
        runManager.CharacterSheet.rawTimeBetweenResourceTicks -= amountRemoved;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.rawTimeBetweenResourceTicks += amountRemoved;
    }
}
