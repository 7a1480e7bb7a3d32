/*
 * On equip, adds as many random Common talents as the class has allowed Common talents. Both
 * descriptions add class-specific clauses for AlchemistClass and BanditClass, checked only when a
 * run exists.
 */
using UnityEngine;

public class TheOneRingTalent : Talent
{
	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string ReferenceName => "The 1 Ring";

	public override string Description
	{
		get
		{
			string text = "Gain one of every Common Talent";
			if (runManager != null)
			{
				if (runManager.CharacterClass is AlchemistClass)
				{
					text += " including Forage, Cultivate and Alchemy";
				}
				if (runManager.CharacterClass is BanditClass)
				{
					text += " including Cash Out";
				}
			}
			// The reference-style suffix is added only to the plain Description; the localized
			// text appends just the class clauses.
			return text + StringUtility.FormatTextToReferenceStyle("Vastly inferior to The 2 Ring");
		}
	}

	protected override string GetLocalizedDescription()
	{
		string text = base.GetLocalizedDescription();
		LocalizationManager localizationManager = Manager.Get<LocalizationManager>();
		if (runManager != null)
		{
			if (runManager.CharacterClass is AlchemistClass)
			{
				text += localizationManager.GetLocalizedValue("Talent-TheOneRing-DescriptionForage");
			}
			if (runManager.CharacterClass is BanditClass)
			{
				text += localizationManager.GetLocalizedValue("Talent-TheOneRing-DescriptionCashOut");
			}
		}
		return text;
	}

	public override void Equip()
	{
		// The allowed count is read once here, and the random picks come from the class's own
		// method.
		runManager.CharacterClass.AddRandomCommonTalents(runManager.CharacterClass.GetAllAllowedCommonTalents().Count);
	}

	public override void Unequip()
	{
	}
}
