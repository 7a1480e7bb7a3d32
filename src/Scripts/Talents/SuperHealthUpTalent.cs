/// <summary>
/// Rare health talent whose increase is twice the base amount, 10 points.
/// </summary>
public class SuperHealthUpTalent : HealthUpTalent
{
    protected override string LocalisationReference { get { return "HealthUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override int HealthPointIncrease => 2 * base.HealthPointIncrease;
}
