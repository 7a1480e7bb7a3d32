/*
 * Adds GOLD_TO_GAIN to the character sheet's starting resource override when equipped, so the run
 * starts with 20 more.
 */
using UnityEngine;

public class BigSpenderTalent : Talent
{
	private const int GOLD_TO_GAIN = 20;

	public override string ReferenceName => "Big Spender";

	public override string Description => "You start the run with an additional " + GOLD_TO_GAIN.ToString() + " Gold";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		// The localized text has a placeholder that is filled with GOLD_TO_GAIN.
		return string.Format(base.GetLocalizedDescription(), GOLD_TO_GAIN);
	}

	public override void Equip()
	{
		// Added rather than assigned, so it stacks with other bonuses; for example, an override of
		// 10 becomes 30.
		runManager.CharacterSheet.InitialResourcePointsOverride += GOLD_TO_GAIN;
	}

	public override void Unequip()
	{
	}
}
