/// <summary>
/// Raises maximum health through the run manager while equipped and removes the same amount on
/// unequip.
/// </summary>
public class HealthUpTalent : Talent
{
    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Health Up"; } }
    public override string Description { get { return "Increases Health Points by " + HealthPointIncrease.ToString(); } }

    /// <summary>
    /// Virtual so subclasses can scale it: 5 by default, while SuperHealthUpTalent returns 10.
    /// </summary>
    public virtual int HealthPointIncrease => 5;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), HealthPointIncrease);
    }

    public override void Equip()
    {
        runManager.AddMaxHealth(HealthPointIncrease, true);
    }
    public override void Unequip()
    {
        runManager.RemoveMaxHealth(HealthPointIncrease);
    }
}
