/*
 * Turns the character sheet's HasShadowStrike flag on when equipped and off when unequipped.
 * Beyond that flag, the talent holds no state and does no work.
 */
using UnityEngine;

public class MyShadowTalent : Talent
{
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Shadow Boxing";
    public override string Description => "Fire an additional attack <b>backwards</b> every third attack";

    public override void Equip()
	{
        runManager.CharacterSheet.HasShadowStrike = true;
    }

    public override void Unequip()
	{
        runManager.CharacterSheet.HasShadowStrike = false;
    }
}
