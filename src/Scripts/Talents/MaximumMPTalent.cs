/// <summary>
/// Raises maximum magic resource through the run manager while equipped and lowers it by the same
/// amount on unequip. The amount is a protected virtual so subclasses can change it.
/// </summary>
public class MaximumMPTalent : Talent
{
    protected const int MAXIMUM_MP_INCREASE = 5;

    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Magic Up"; } }
    public override string Description { get { return "Increases maximum Magic Points by " + maximumMPIncrease.ToString(); } }

    /// <summary>
    /// 5 by default; SuperMaximumMPTalent returns 10.
    /// </summary>
    protected virtual int maximumMPIncrease => MAXIMUM_MP_INCREASE;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), maximumMPIncrease.ToString());
    }

    public override void Equip()
    {
        runManager.AddMaxResource(maximumMPIncrease, true);
    }
    public override void Unequip()
    {
        runManager.RemoveMaxResource(maximumMPIncrease, true);
    }
}
