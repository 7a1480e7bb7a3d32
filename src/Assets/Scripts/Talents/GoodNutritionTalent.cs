/// <summary>
/// Describes a helper health bonus whose effect comes from HelperHealthUpTalent. Both description
/// paths insert the inherited healthIncrease value.
/// </summary>
public class GoodNutritionTalent : HelperHealthUpTalent
{
    public override string ReferenceName
    {
        get
        {
            return "Good Nutrition";
        }
    }

    public override string Description
    {
        get
        {
            return "Helpers summoned by Abilities have " + healthIncrease + " additional Health Points";
        }
    }

    protected override string GetLocalizedDescription()
    {
        string output = string.Format(base.GetLocalizedDescription(), healthIncrease);
        return output;
    }
}
