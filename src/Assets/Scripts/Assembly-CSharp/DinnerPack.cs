/*
 * Legendary BreakfastPack variant at Hard challenge level, with a bonus health ratio of 8 and
 * inner enemies at half scale. Its description reuses the Breakfast text, filled with the
 * localized challenge level.
 */
using System.Collections.Generic;
public class DinnerPack : BreakfastPack
{
	public override string Description => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Breakfast-Description"), Manager.Get<LocalizationManager>().GetLocalizedChallengeLevel(ChallengeLevel));

	public override TalentRarity Rarity => TalentRarity.Legendary;

	protected override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Hard;

	protected override float BonusHealthRatio => 8f;

	protected override List<string> enemiesToSpawn
	{
		get
		{
			// Three rounds of Gulf, Queen, Tronk make nine names, and a new list is built on every
			// get.
			List<string> list = new List<string>();
			list.Add("Gulf");
			list.Add("Queen");
			list.Add("Tronk");
			list.Add("Gulf");
			list.Add("Queen");
			list.Add("Tronk");
			list.Add("Gulf");
			list.Add("Queen");
			list.Add("Tronk");
			return list;
		}
	}

	protected override float innerEnemyScale => 0.5f;
}
