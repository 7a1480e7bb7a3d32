/// <summary>
/// Adds 5%, or an overridden amount, to the base experience bonus ratio while equipped and removes
/// it on unequip.
/// </summary>
public class ExperienceUpTalent : Talent
{
    public const float EXPERIENCE_GAIN_INCREASE = 0.05f;
    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Experience Up"; } }
    /// <summary>
    /// 100 * 0.05 prints as 5, giving "You gain 5% more Experience"; the rare variant's 0.1 gives
    /// 10.
    /// </summary>
    public override string Description { get { return "You gain " + (100 * ExperienceGainIncrease).ToString() + "% more Experience"; } }
    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), 100.0f * ExperienceGainIncrease);
    }
    public virtual float ExperienceGainIncrease => EXPERIENCE_GAIN_INCREASE;

    public override void Equip()
    {
        runManager.CharacterSheet.BaseExperienceBonusRatio += ExperienceGainIncrease;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.BaseExperienceBonusRatio -= ExperienceGainIncrease;
    }
}
