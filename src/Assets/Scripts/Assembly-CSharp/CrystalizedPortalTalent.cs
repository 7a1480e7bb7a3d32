/// <summary>
/// Besides the portal transition, sets orb critical strike chance to 0.5 by assignment rather than
/// addition, and formats the suffix with 50.
/// </summary>
public class CrystalizedPortalTalent : PortalTalent
{
	private const float ORB_CRIT_STRIKE = 0.5f;

	public override string ReferenceName => "Crystalized Portal";

	public override string BonusDescription => "Your Orbs " + 50f.ToString() + "% chance to Critically Strike";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 50f);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.OrbCriticalStrikeChance = 0.5f;
	}
}
