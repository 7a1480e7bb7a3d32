/// <summary>
/// A farmer talent whose target ingredient is the Bubblebloom herb.
/// </summary>
public class BubblebloomFarmerTalent : FarmerTalent
{
	protected override HerbType targetIngredient => HerbType.Bubblebloom;
}
