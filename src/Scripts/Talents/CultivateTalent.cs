/// <summary>
/// Common ingredient-choice talent for Bubblebloom or Cinderoot; the base class decides between
/// offering a choice and granting both.
/// </summary>
public class CultivateTalent : IngredientChoiceTalent
{
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "Cultivate";
    public override HerbType HerbTypeA => HerbType.Bubblebloom;
    public override HerbType HerbTypeB => HerbType.Cinderoot;
}
