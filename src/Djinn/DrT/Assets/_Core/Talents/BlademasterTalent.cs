/*
 * Sets the IsBlademaster flag on the shared character sheet while equipped and clears it on
 * unequip, and other code reads that flag.
 */
using UnityEngine;

public class BlademasterTalent : Talent
{
	public override TalentRarity Rarity => TalentRarity.Rare;
	public override string ReferenceName => "Blademaster";

	public override string Description => "Parry Up Talents appear more often";

	public override void Equip()
	{
		runManager.CharacterSheet.IsBlademaster = true;
	}

	public override void Unequip()
	{
		runManager.CharacterSheet.IsBlademaster = false;
	}
}
