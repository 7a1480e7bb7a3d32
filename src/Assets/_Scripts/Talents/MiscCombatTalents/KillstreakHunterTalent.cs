/*
 * Lowers the combo points each combo level needs by adding 10 to ComboLevelRequirementReduction on
 * equip and subtracting the same 10 on unequip, so a paired equip and unequip leaves the sheet
 * unchanged.
 */
using UnityEngine;

public class KillstreakHunterTalent : Talent
{
    const int COMBO_LEVEL_REQUIREMENT_REDUCTION = 10;

    public override string ReferenceName => "Killstreak Hunter";
    public override string Description => "Each Combo Level requires " + COMBO_LEVEL_REQUIREMENT_REDUCTION + " less Combo Points (down to a minimum of 1)";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COMBO_LEVEL_REQUIREMENT_REDUCTION);
    }

    public override void Equip() => runManager.CharacterSheet.ComboLevelRequirementReduction += COMBO_LEVEL_REQUIREMENT_REDUCTION;
    public override void Unequip() => runManager.CharacterSheet.ComboLevelRequirementReduction -= COMBO_LEVEL_REQUIREMENT_REDUCTION;
}
