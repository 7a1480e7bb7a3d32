/*
 * Sets HasTwinStrikes on the character sheet on Equip and clears it on Unequip. Enhancement
 * returns the display description instead of a format string.
 */
using UnityEngine;

public class TwinStrikeTalent : Talent
{
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Twin Strike";
    public override string Description => "You fire an additional projectile every second attack";
    public override string Enhancement => GetDisplayDescription();

    public override void Equip()
	{
        runManager.CharacterSheet.HasTwinStrikes = true;
    }

    public override void Unequip()
	{
        runManager.CharacterSheet.HasTwinStrikes = false;
    }
}
