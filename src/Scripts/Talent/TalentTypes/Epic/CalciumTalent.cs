/*
 * Doubles helper knockback while equipped and sets HasCalcium on the character sheet.
 */
using UnityEngine;


public class CalciumTalent : Talent
{
    public float KNOCKBACK_MULTIPLIER = 2f;
    private float knockbackAdded = 0f;

    public override string ReferenceName => "Calcium";
    public override string Description => "Your Bonepiles ressurect twice as quickly and all Helper knockback distance is doubled";
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override void Equip()
    {
        // Adds the current KnockbackPower on top of itself, so 3 becomes 6, and stores the added
        // amount so that Unequip subtracts exactly that amount even if KnockbackPower changed in
        // the meantime.
        knockbackAdded = runManager.CharacterSheet.KnockbackPower;
        runManager.CharacterSheet.KnockbackPower += knockbackAdded;

        runManager.CharacterSheet.HasCalcium = true;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.KnockbackPower -= knockbackAdded;
        knockbackAdded = 0f;

        runManager.CharacterSheet.HasCalcium = false;
    }
}
