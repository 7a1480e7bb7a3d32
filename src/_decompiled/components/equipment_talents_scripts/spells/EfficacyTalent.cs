/*
 * Bonus-experience talent paying 20% extra XP for kills of enemies that carry any status effect.
 * It does this by adding HasAnyStatusEffect to the base ShouldProc check.
 */
using UnityEngine;

public class EfficacyTalent : BonusExperienceOnKillTalent
{
	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Efficacy";

	public override string Description => "Gain " + (100f * experienceIncreaseRatio) + "% more XP from killing enemies with any Status Effect on them";

	protected override float experienceIncreaseRatio => 0.2f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * experienceIncreaseRatio);
	}

	protected override bool ShouldProc(Attack attack, EnemyUnit unit)
	{
		if (base.ShouldProc(attack, unit))
		{
			return unit.HasAnyStatusEffect();
		}
		return false;
	}
}
