/// <summary>
/// Attack-speed talent with its own name and text; it pins its reduction to the base
/// TIME_BETWEEN_ATTACKS_REDUCTION constant and shows it as a percentage.
/// </summary>
public class SummonSpeedUpTalent : AttackSpeedUpTalent
{
    public override string ReferenceName { get {return "Summon Speed Up"; } }
    public override string Description { get {return "Attack Speed is increased by " + (100.0f * TimeBetweenAttacksReduction).ToString() + "%"; } }
    public override float TimeBetweenAttacksReduction => TIME_BETWEEN_ATTACKS_REDUCTION;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100.0f * TimeBetweenAttacksReduction).ToString());
    }
}
