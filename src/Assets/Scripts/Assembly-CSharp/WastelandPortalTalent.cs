/// <summary>
/// Besides the portal transition, adds 7 to attack damage, and the suffix is formatted with the
/// same 7.
/// </summary>
public class WastelandPortalTalent : PortalTalent
{
	private const int ATTACK_DAMAGE_TO_GAIN = 7;

	public override string ReferenceName => "Wasteland Portal";

	public override string BonusDescription => "Your Attack Damage is increased by " + 7.ToString();

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 7);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.AttackDamage += 7;
	}
}
