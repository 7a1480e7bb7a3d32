/// <summary>
/// Besides the portal transition, grants resource equal to the current value, which doubles it, so
/// 40 becomes 80.
/// </summary>
public class ValorousPortalTalent : PortalTalent
{
	public override string ReferenceName => "Valorous Portal";

	public override string BonusDescription => "Double your current Trophies";

	public override void Equip()
	{
		base.Equip();
		int currentValue = runManager.PlayerInstance.Resource.CurrentValue;
		runManager.PlayerInstance.GainResource(currentValue);
	}
}
