/*
 * On equip, grants gold and raises the talent shop's rarity probabilities by a 25% increase scaled
 * per rarity. Legendary chance is raised only if it is already above zero.
 */
using UnityEngine;
using UnityEngine.Events;

public class BargainHuntTalent : Talent
{
    private const int GOLD_TO_GAIN = 10;
    private const float TALENT_CHANCE_INCREASE = 0.25f;
	public override string ReferenceName => "Bargain Hunt";
	/// <summary>
	/// The wording includes Legendary exactly when the legendary probability is positive, matching
	/// the branch in Equip.
	/// </summary>
	public override string Description => "Gain " + GOLD_TO_GAIN +" Gold. Your chance to find" +
		(runManager == null || runManager.CharacterSheet.ShopLegendaryProbability <= 0f? " Rare, Epic and Ability Talents in the Talent Shop is increased by " :
		  " Rare, Epic, Ability and Legendary Talents in the Talent Shop is increased by ") + 25f + "%";

	protected override string GetLocalizedDescription()
	{
		string description = base.GetLocalizedDescription();
		// The Legendary wording comes from its own localization key. Both formats take the gold
		// first and the percent second.
		if (runManager != null && runManager.CharacterSheet.ShopLegendaryProbability > 0f)
			description = Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-BargainHunt-DescriptionLegendary");
		return string.Format(description, GOLD_TO_GAIN, TALENT_CHANCE_INCREASE * 100f);
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override void Equip()
	{
		runManager.PlayerInstance.GainResource(GOLD_TO_GAIN);
		// The increases work out to rare +0.0375, epic +0.005, ability +0.005 and legendary
		// +0.0025.
		runManager.CharacterSheet.ShopRareProbability += TALENT_CHANCE_INCREASE * 0.15f;
		runManager.CharacterSheet.ShopEpicProbability += TALENT_CHANCE_INCREASE * 0.02f;
		runManager.CharacterSheet.ShopAbilityProbability += TALENT_CHANCE_INCREASE * 0.02f;
		if (runManager.CharacterSheet.ShopLegendaryProbability > 0f)
			runManager.CharacterSheet.ShopLegendaryProbability += TALENT_CHANCE_INCREASE * 0.01f;
	}

	public override void Unequip()
	{
	}
}
