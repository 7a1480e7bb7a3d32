/*
 * Tunes the inherited breakfast pack to a Medium challenge level, inner enemies at half scale and
 * a bonus health ratio of 3, and shows the localized challenge level in its description.
 */
using System.Collections.Generic;

public class LunchPack : BreakfastPack {
	public override string Description { get { return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Breakfast-Description"), Manager.Get<LocalizationManager>().GetLocalizedChallengeLevel(ChallengeLevel)); } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override EnemyChallengeLevel ChallengeLevel { get { return EnemyChallengeLevel.Medium; } }
	protected override float innerEnemyScale { get { return 0.5f; } }
	protected override float BonusHealthRatio { get { return 3f; } }
	/// <summary>
	/// Six entries, Buster, Smushroom and Skelebob each listed twice; a fresh list is built on
	/// every read.
	/// </summary>
	protected override List<string> enemiesToSpawn { get { var list = new List<string>(); list.Add("Buster"); list.Add("Smushroom"); list.Add("Skelebob"); list.Add("Buster"); list.Add("Smushroom"); list.Add("Skelebob"); return list; } }
}
