/// <summary>
/// Rare luck talent that doubles the base increase to 0.1, shown as 10%.
/// </summary>
public class SuperLuckUpTalent : LuckUpTalent
{
    protected override string LocalisationReference { get { return "LuckUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float LuckChanceIncrease { get { return 2.0f * base.LuckChanceIncrease; } }
}
