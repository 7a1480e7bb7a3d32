/*
 * Legendary talent that, on Equip, has the character class add two random Legendary Talents,
 * passing a new empty list of types as the second argument.
 */
using System;
using System.Collections.Generic;

public class OmnipotenceTalent : Talent
{
	private const int LEGENDARY_TALENTS_TO_LEARN = 2;


    public override string ReferenceName => "Omnipotence";
	public override string Description => "Gain " + LEGENDARY_TALENTS_TO_LEARN.ToString() + " random Legendary Talents";
	public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(LegendHasItChallenge);






    // Methods
	protected override string GetLocalizedDescription()
	{
		// The count fills the localized text's single placeholder.
		return string.Format(base.GetLocalizedDescription(), LEGENDARY_TALENTS_TO_LEARN);
	}

	public override void Equip()
    {
        runManager.CharacterClass.AddRandomLegendaryTalents(LEGENDARY_TALENTS_TO_LEARN, new List<Type>());
	}
}
