/// <summary>
/// A portal talent that costs zero points and adds nothing beyond the transition.
/// </summary>
public class TestPortalTalent : PortalTalent
{
	public override int Cost => 0;

	public override string ReferenceName => "Test Portal";

	public override string BonusDescription => "Now you're thinking with Test Portals";
}
