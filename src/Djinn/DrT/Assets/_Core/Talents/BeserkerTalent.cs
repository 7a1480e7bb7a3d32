/*
 * Sets the IsBeserker flag on the shared character sheet while equipped and clears it on unequip,
 * and other code reads that flag.
 */
using UnityEngine;

public class BeserkerTalent : Talent
{
	public override TalentRarity Rarity => TalentRarity.Rare;
	public override string ReferenceName => "Beserker";

	public override string Description => "Attack Speed Talents appear more often";

	public override void Equip()
	{
		runManager.CharacterSheet.IsBeserker = true;
	}

	public override void Unequip()
	{
		runManager.CharacterSheet.IsBeserker = false;
	}
}
