/*
 * Bonus-experience talent that pays 25% extra XP only for kills of Elite enemies, by narrowing the
 * base ShouldProc check with unit.IsElite.
 */
using UnityEngine;

public class AnalysisTalent : BonusExperienceOnKillTalent
{
	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Analysis";

	public override string Description => "Gain " + (100f * experienceIncreaseRatio) + "% more XP from killing Elite enemies";

	protected override float experienceIncreaseRatio => 0.25f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * experienceIncreaseRatio);
	}

	/// <summary>
	/// The base check runs first, so any condition it imposes still applies.
	/// </summary>
	protected override bool ShouldProc(Attack attack, EnemyUnit unit)
	{
		if (base.ShouldProc(attack, unit))
		{
			return unit.IsElite;
		}
		return false;
	}
}
