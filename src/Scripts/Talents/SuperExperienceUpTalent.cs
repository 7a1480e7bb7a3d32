/// <summary>
/// Rare experience talent raising the bonus ratio by 0.1, shown as 10%.
/// </summary>
public class SuperExperienceUpTalent : ExperienceUpTalent
{
    protected override string LocalisationReference { get { return "ExperienceUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float ExperienceGainIncrease { get { return 0.1f; } }
}
