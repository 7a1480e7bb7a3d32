/// <summary>
/// Rare talent that forces rare-or-better shop offers and lets unaffordable talents show until the
/// next shop is entered. It then restores the previous rare probability.
/// </summary>
[TalentID("sponsorshipTalent")]
public class SponsorshipTalent : Talent
{
    /// <summary>
    /// The rare probability that was in effect before equip, restored when the next shop opens.
    /// </summary>
    private float previousRareProbability = 0.0f;

    public override string ReferenceName { get { return "Sponsorship"; } }
    public override string Description { get { return "The Rarity of all Talents in the next shop will be Rare or higher"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override void Equip()
    {
        // The old value is saved before it is overwritten. The listener removes itself, so the
        // restore happens only once.
        previousRareProbability = runManager.CharacterSheet.ShopRareProbability;
        runManager.CharacterSheet.ShopRareProbability = 1.0f;
        runManager.CharacterSheet.CanShowNonAffordableTalents = true;

        runManager.OnShopEntered.AddListener(OnShopEntered);
    }

    void OnShopEntered()
    {
        runManager.CharacterSheet.ShopRareProbability = previousRareProbability;
        runManager.CharacterSheet.CanShowNonAffordableTalents = false;

        runManager.OnShopEntered.RemoveListener(OnShopEntered);
    }
}
