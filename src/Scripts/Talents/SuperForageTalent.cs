/// <summary>
/// Rare talent named Gather that always grants one Bloodthistle and one Mageleaf, at equip or once
/// the resource initialises.
/// </summary>
public class SuperForageTalent : IngredientChoiceTalent
{
    public override HerbType HerbTypeA => HerbType.Bloodthistle;
    public override HerbType HerbTypeB => HerbType.Mageleaf;
    public override string ReferenceName => "Gather";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override bool GetBothIngredients => true;
}
