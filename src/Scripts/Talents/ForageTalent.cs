/// <summary>
/// Grants random herbs at the moment it is equipped and has no unequip counterpart. It costs
/// nothing when the character sheet marks forage and alchemy as free.
/// </summary>
public class ForageTalent : Talent
{
    public const int BASE_INGREDIENT_COUNT = 2;

    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Forage"; } }
    public override string Description { get { return "Collect " + ingredientsToCollect.ToString() + " random ingredients that can be used to craft Potions"; } }
    public override int Cost { get {
        if (runManager != null && runManager.CharacterSheet.ForageAndAlchemyAreFree)
        {
            return 0;
        }
        return base.Cost;
    } }
    /// <summary>
    /// Two herbs when there is no run manager, otherwise the sheet's ForageIngredientCount; a count
    /// of zero or less grants nothing.
    /// </summary>
    int ingredientsToCollect => runManager == null ? BASE_INGREDIENT_COUNT : runManager.CharacterSheet.ForageIngredientCount;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ingredientsToCollect);
    }
    public override void Equip()
    {
        // Requires the player's resource to be a Herbs instance; each loop pass draws one herb
        // type and adds one of it.
        Herbs playerHerbs = playerUnit.Resource as Herbs;
        for (int i = 0; i < ingredientsToCollect; i++)
        {
            HerbType randomHerbType = playerHerbs.GetRandomHerb();
            playerHerbs.ChangeHerbCount(randomHerbType, 1, true);
        }
    }
}
