/// <summary>
/// Sets NextLegendaryIsLowOnTree before calling base.Equip, so the flag is already set when the
/// portal transition starts.
/// </summary>
public class ProsperousPortalTalent : PortalTalent
{
	public override string ReferenceName => "Prosperous Portal";

	public override string BonusDescription => "An additional Legendary Talent will appear at the bottom of the tree";

	public override void Equip()
	{
		runManager.CharacterSheet.NextLegendaryIsLowOnTree = true;
		base.Equip();
	}
}
