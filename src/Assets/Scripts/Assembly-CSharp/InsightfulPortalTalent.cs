/// <summary>
/// Besides the portal transition, lowers the talent points spent by 12, which is presented as
/// gaining 12 points.
/// </summary>
public class InsightfulPortalTalent : PortalTalent
{
	private const int TALENT_POINTS_TO_GAIN = 12;

	public override string ReferenceName => "Insightful Portal";

	public override string BonusDescription => "Immediately gain " + 12.ToString() + " Talent Points";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 12);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.TalentPointsSpent -= 12;
	}
}
