/*
 * On equip, doubles each ability's current charges by adding its remaining count to
 * AbilitySpecificChargesAddition and also granting that many charges at once.
 */
using UnityEngine.Events;

public class KingSizeTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "King Size";
		}
	}

	public override string Description
	{
		get
		{
			return "Each Potion Ability you have doubles its charges";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Legendary;
		}
	}

	public override void Equip()
	{
		for (int i = 0; i < this.runManager.CharacterSheet.AbilityList.Count; i++)
		{
			Ability ability = this.runManager.CharacterSheet.AbilityList[i];
			// Example: an ability with 3 charges gets +3 to its charge addition and gains 3,
			// reaching 6; an ability with 0 charges is unchanged.
			int chargesRemaining = ability.ChargesRemaining;
			ability.AbilitySpecificChargesAddition += chargesRemaining;
			ability.GainCharges(chargesRemaining);
		}
	}
}
