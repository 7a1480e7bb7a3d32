/// <summary>
/// A farmer talent whose target ingredient is the Bloodthistle herb.
/// </summary>
public class BloodthistleFarmerTalent : FarmerTalent
{
	protected override HerbType targetIngredient => HerbType.Bloodthistle;
}
