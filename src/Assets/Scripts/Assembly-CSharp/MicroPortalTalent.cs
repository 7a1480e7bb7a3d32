/// <summary>
/// Besides the portal transition, lowers the level's enemy bonus health ratio by 0.5, which the
/// suffix shows as 50.
/// </summary>
public class MicroPortalTalent : PortalTalent
{
	private const float ENEMY_HEALTH_DECREASE = 0.5f;

	public override string ReferenceName => "Micro Portal";

	public override string BonusDescription => "Reduce the Health Points of Enemies by " + 50f.ToString() + "%";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 50f);
	}

	public override void Equip()
	{
		base.Equip();
		levelManager.CurrentEnemyBonusHealthRatio -= 0.5f;
	}
}
