/// <summary>
/// Besides the portal transition, adds 2 to the bonus ability charges and then calls ResetCharges
/// on the listed abilities so that they are refreshed after the increase.
/// </summary>
public class ElectricPortalTalent : PortalTalent
{
	private const int ADDITIONAL_MAXIMUIM_CHARGES = 2;

	public override string ReferenceName => "Electric Portal";

	public override string BonusDescription => "Your abilities gain " + 2.ToString() + " additional Maximum Charges";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 2);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.BonusAbilityCharges += 2;
		for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
		{
			runManager.CharacterSheet.Abilities[i].ResetCharges();
		}
	}
}
