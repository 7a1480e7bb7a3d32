/*
 * Raises the ability-slot limit to five and fills the new fifth slot with a random ability from
 * the character class. Equip returns early when the limit is already 5, so a repeat equip adds no
 * ability.
 */
using System;

public class ScholarTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Scholar";
		}
	}

	public override string Description
	{
		get
		{
			return "Gain a 5th Ability slot and learn a Random Ability for it";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	public override void Equip()
	{
		if (this.runManager.CharacterSheet.MaximumAbilityCount == 5)
		{
			return;
		}
		this.runManager.CharacterSheet.MaximumAbilityCount = 5;
		Ability ability = this.LearnRandomAbility();
		// Index 4 is the fifth slot when counting from 0.
		this.runManager.CharacterSheet.SwapAbilityToSlot(ability, 4);
	}

	private Ability LearnRandomAbility()
	{
		Ability ability = (Ability)Activator.CreateInstance(this.runManager.CharacterClass.GetRandomAbilityType());
		// The ability is registered through the run manager with this talent as its source before
		// it is moved into the slot.
		this.runManager.AddAbility(ability, this);
		return ability;
	}
}
