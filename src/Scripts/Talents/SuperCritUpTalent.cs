/// <summary>
/// Rare crit talent granting double the base increase, 0.04, without subscribing the crit proc
/// because showProc is false.
/// </summary>
public class SuperCritUpTalent : CritUpTalent
{
    protected override string LocalisationReference { get { return "CritUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float CriticalStrikeIncrease { get { return 2.0f * base.CriticalStrikeIncrease; } }
    protected override bool showProc => false;
}
