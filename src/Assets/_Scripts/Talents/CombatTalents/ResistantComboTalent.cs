/*
 * Chain talent that adds a flat 0.05 to RawParryChance at the required combo level, and removes
 * the summed bonus when the night completes.
 */
using UnityEngine;

public class ResistantComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 1;
    const float PARRY_INCREASE_RATIO = 0.05f;

    float amountRemoved = 0;

    public override string ReferenceName => "Resistant Chain";
    public override string Description => "When you gain a [" + GetRequiredComboLevelName() + "] Combo your Parry Chance is increased by " + (100 * PARRY_INCREASE_RATIO) + "% until the end of the Night";
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName(), 100 * PARRY_INCREASE_RATIO);

    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());
    /// <summary>
    /// Only the remaining daily procs decide this, not base.HasEnhancement.
    /// </summary>
    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool IsChainTalent => true;
    public override int MaxProcsPerDay => 1;
    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.CharacterSheet.RawParryChance += PARRY_INCREASE_RATIO;
        // amountRemoved holds the parry chance added so far; two procs in one night make it 0.10.
        amountRemoved += PARRY_INCREASE_RATIO;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        // Takes back the whole accumulated bonus, which also covers an extra All Planned proc.
        runManager.CharacterSheet.RawParryChance -= amountRemoved;
        amountRemoved = 0;
    }
}
