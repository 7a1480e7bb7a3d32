/*
 * Chain talent that, at the required combo level, cuts ReloadTime by a tenth of its current value
 * and restores the total cut when the night completes.
 */
using UnityEngine;

public class DexterousComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 1;
    const float RELOAD_SPEED_INCREASE_RATIO = 0.1f;

    float amountRemoved = 0;

    public override string ReferenceName => "Dexterous Chain";
    public override string Description => "When you gain a [" + GetRequiredComboLevelName() + "] Combo your Reload Speed is increased by " + (100 * RELOAD_SPEED_INCREASE_RATIO) + "% until the end of the Night";
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName(), 100 * RELOAD_SPEED_INCREASE_RATIO);

    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());
    /// <summary>
    /// Replaces the base check, so only the remaining daily procs decide this.
    /// </summary>
    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override int MaxProcsPerDay => 1;
    public override bool IsChainTalent => true;
    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;
    public override void ProcTalent()
    {
        base.ProcTalent();
        // The cut is proportional. ReloadTime 2.0 loses 0.2 and becomes 1.8. A second proc from
        // the All Planned path cuts 0.18 more, so amountRemoved reaches 0.38.
        var reload_reduction = runManager.CharacterSheet.ReloadTime * RELOAD_SPEED_INCREASE_RATIO;
        runManager.CharacterSheet.ReloadTime -= reload_reduction;
        amountRemoved += reload_reduction;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Adds back exactly the accumulated cut, after the base has reset the proc counters.
        runManager.CharacterSheet.ReloadTime += amountRemoved;
        amountRemoved = 0;
    }
}
