/// <summary>
/// Rare magic talent raising maximum magic points by 10 instead of 5.
/// </summary>
public class SuperMaximumMPTalent : MaximumMPTalent
{
    protected override string LocalisationReference { get { return "MaximumMP"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override int maximumMPIncrease { get { return 10; } }
}
