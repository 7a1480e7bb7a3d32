/// <summary>
/// Bonus-experience talent that pays 20% extra XP for kills made by abilities, by requiring
/// attack.IsAbility on top of the base ShouldProc check; the descriptions show the ratio times 100.
/// </summary>
public class InsightTalent : BonusExperienceOnKillTalent
{
	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Insight";

	public override string Description => "Gain " + (100f * experienceIncreaseRatio) + "% more experience on kill with abilities";

	protected override float experienceIncreaseRatio => 0.2f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * experienceIncreaseRatio);
	}

	protected override bool ShouldProc(Attack attack, EnemyUnit unit)
	{
		if (base.ShouldProc(attack, unit))
		{
			return attack.IsAbility;
		}
		return false;
	}
}
