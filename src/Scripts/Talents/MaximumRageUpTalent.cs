/// <summary>
/// Rage-named variant of the magic-point talent; it reads the constant 5 directly and passes false
/// instead of true when adding maximum resource.
/// </summary>
public class MaximumRageUpTalent : MaximumMPTalent
{
    public override string ReferenceName { get { return "Rage Up"; } }
    public override string Description { get { return "Increases maximum Rage Points by " + MAXIMUM_MP_INCREASE.ToString(); } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), MAXIMUM_MP_INCREASE.ToString());
    }

    public override void Equip()
    {
        runManager.AddMaxResource(MAXIMUM_MP_INCREASE, false);
    }
}
