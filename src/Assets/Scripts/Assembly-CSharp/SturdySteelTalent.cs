/*
 * On equip, doubles parry knockback power and adds 0.05, shown as 5%, to the raw parry chance on
 * the character sheet.
 */
using UnityEngine;

public class SturdySteelTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Sturdy Steel";
		}
	}

	public override string Description
	{
		get
		{
			return "Your chance to Parry an enemy attack is increased by " + 5f.ToString() + "%, the Knockback Power of Parry is doubled";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 5f);
	}

	public override void Equip()
	{
		// Multiplicative, so a knockback power of 3 becomes 6, while parry chance is additive, so
		// 0.10 becomes 0.15.
		this.runManager.CharacterSheet.ParryKnockbackPower *= 2f;
		this.runManager.CharacterSheet.RawParryChance += 0.05f;
	}

	public override void Unequip()
	{
	}

	private const float PARRY_KNOCKBACK_MULTIPLIER = 2f;

	private const float PARRY_CHANCE_INCREASE = 0.05f;
}
