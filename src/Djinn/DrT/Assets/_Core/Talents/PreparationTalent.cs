public class PreparationTalent : IntuitionTalent
{
	public override string ReferenceName => "Provision";

	public override string Description => "Your first " + DISCOUNT_USES.ToString() + " Rare Talents refund their cost";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), DISCOUNT_USES);
	}
}
