/// <summary>
/// Inherits all behaviour from IntuitionTalent and supplies only its name and description, with the
/// count RARE_COUNT inserted into the localized text.
/// </summary>
public class PreparationTalent : IntuitionTalent
{
	private const int DISCOUNT_USES = RARE_COUNT;

	public override string ReferenceName => "Provision";

	public override string Description => "Your first " + DISCOUNT_USES.ToString() + " Rare Talents refund their cost";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), DISCOUNT_USES);
	}
}
