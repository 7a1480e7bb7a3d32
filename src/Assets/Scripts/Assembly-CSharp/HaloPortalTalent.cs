/// <summary>
/// Besides the portal transition, adds random common talents numbering three times the count of
/// allowed common talents, so 6 allowed gives 18.
/// </summary>
public class HaloPortalTalent : PortalTalent
{
	private const int COMMON_TALENTS_TO_GAIN = 3;

	public override string ReferenceName => "Halo Portal";

	public override string BonusDescription => "Gain " + 3.ToString() + " of each Common Talent";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 3);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterClass.AddRandomCommonTalents(runManager.CharacterClass.GetAllAllowedCommonTalents().Count * 3);
	}
}
