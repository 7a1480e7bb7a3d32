/*
 * When a combo of the required level is reached, it adds 0.15 to Knockback Power, with procs
 * limited by the base's MaxProcsPerDay of 1. Everything added is taken back when the night
 * completes. The amount added is tracked separately from the character sheet so that only this
 * talent's share is removed.
 */
using UnityEngine;

public class BluntComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 1;
    const float KNOCKBACK_RANGE = 0.15f;
    float amountRemoved;

    public override string ReferenceName => "Blunt Chain";

    public override string Description => $"When you gain a [{GetRequiredComboLevelName()}] Combo your Knockback Range is increased by {KNOCKBACK_RANGE} until the end of the Night";

    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());

    /// <summary>
    /// The enhancement is shown only while the base's canProc flag is true.
    /// </summary>
    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool IsChainTalent => true;

    public override int MaxProcsPerDay => 1;

    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName(), KNOCKBACK_RANGE);
    }

    override public void ProcTalent()
    {
        base.ProcTalent();

        runManager.CharacterSheet.KnockbackPower += KNOCKBACK_RANGE;
        // Accumulated rather than assigned, so if more than one proc lands before night's end, all
        // of it is removed; for example, two procs remove 0.3.
        amountRemoved += KNOCKBACK_RANGE;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        runManager.CharacterSheet.KnockbackPower -= amountRemoved;
        // Reset so the next night starts with nothing to remove.
        amountRemoved = 0f;
    }
}
