/// <summary>
/// Besides the portal transition, adds 1 to Luck, which the suffix presents as 100 percent.
/// </summary>
public class GamblersPortalTalent : PortalTalent
{
	private const float BONUS_LUCK = 1f;

	public override string ReferenceName => "Gamblers Portal";

	public override string BonusDescription => "Your Luck is increased by " + 100f.ToString() + "%";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 100f);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.Luck += 1f;
	}
}
