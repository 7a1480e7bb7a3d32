/// <summary>
/// Rare Cultivate that always grants both Bubblebloom and Cinderoot instead of offering a choice.
/// </summary>
public class SuperCultivateTalent : CultivateTalent
{
    protected override string LocalisationReference { get { return "Cultivate"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override bool GetBothIngredients => true;
}
