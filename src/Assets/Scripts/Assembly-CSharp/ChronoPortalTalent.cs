/// <summary>
/// Besides the portal transition, lowers the level's enemy bonus speed ratio by 0.2, which the
/// suffix shows as 20.
/// </summary>
public class ChronoPortalTalent : PortalTalent
{
	private const float ENEMY_SPEED_DECREASE = 0.2f;

	public override string ReferenceName => "Chrono Portal";

	public override string BonusDescription => "Reduce the speed of Enemies by " + 20f.ToString() + "%";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 20f);
	}

	public override void Equip()
	{
		base.Equip();
		levelManager.CurrentEnemyBonusSpeedRatio -= 0.2f;
	}
}
