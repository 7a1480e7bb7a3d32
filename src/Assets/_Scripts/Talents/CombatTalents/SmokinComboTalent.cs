/*
 * Epic chain talent that needs the second combo level. On proc it halves AbilityCooldownRatio, and
 * it returns what was removed when the night completes.
 */
using UnityEngine;

public class SmokinComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 2;
    const float COOLDOWN_REDUCTION_RATIO = 0.5f;

    float amountRemoved = 0;

    public override string ReferenceName => "Smokin' Chain";
    public override string Description => "When you gain a [" + GetRequiredComboLevelName() + "] Combo or higher the Cooldown of your abilities is halved until the end of the Night";
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName());

    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());
    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override bool IsChainTalent => true;
    public override int MaxProcsPerDay => 1;
    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;
    public override void ProcTalent()
    {
        base.ProcTalent();

        // Removes half the current ratio, capped at 0.5. Ratio 1.0 loses 0.5; ratio 0.6 loses 0.3;
        // ratio 1.4 loses only 0.5 and ends at 0.9.
        var cooldown_reduction = Mathf.Min(runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_RATIO, 0.5f);
        runManager.CharacterSheet.AbilityCooldownRatio -= cooldown_reduction;
        amountRemoved += cooldown_reduction;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Adds back the summed reductions once the base has reset the proc counters.
        runManager.CharacterSheet.AbilityCooldownRatio += amountRemoved;
        amountRemoved = 0;
    }
}
