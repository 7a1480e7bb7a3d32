/*
 * Chain talent that shortens rawTimeBetweenHealthRegenTicks by a tenth of its current value at the
 * required combo level, so regeneration ticks come more often. It restores the summed cut when the
 * night completes.
 */
using UnityEngine;

public class TranquilComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 1;
    const float HEALTH_REGEN_RATE_INCREASE = 0.1f;

    float amountRemoved = 0;

    public override string ReferenceName => "Tranquil Chain";
    public override string Description => "When you gain a [" + GetRequiredComboLevelName() + "] Combo your Health Regeneration Rate is increased by " + (100 * HEALTH_REGEN_RATE_INCREASE) + "% until the end of the Night";
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName(), 100 * HEALTH_REGEN_RATE_INCREASE);
    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());
    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool IsChainTalent => true;
    public override int MaxProcsPerDay => 1;
    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;

    public override void ProcTalent()
    {
        base.ProcTalent();
        // An interval of 2.0 loses 0.2 and becomes 1.8; the regeneration rate rises because each
        // tick arrives sooner.
        var health_regen_increase = runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks * HEALTH_REGEN_RATE_INCREASE;
        runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks -= health_regen_increase;
        amountRemoved += health_regen_increase;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Adding amountRemoved back undoes every cut made this night, including one from the All
        // Planned path.
        runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks += amountRemoved;
        amountRemoved = 0;
    }
}
