/// <summary>
/// Defines a talent that, on Equip, raises the character's bonus experience rate per combo level by
/// 0.05, which its descriptions show as 5%.
/// </summary>
public class SkillCapTalent : Talent
{
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    public override string ReferenceName
    {
        get { return "Skill Cap"; }
    }
    public override string Description
    {
        get { return "Each Combo Level grants an additional " + (BONUS_EXPERIENCE_PER_COMBO_LEVEL * 100f).ToString() + "% Experience Gain"; }
    }

    private const float BONUS_EXPERIENCE_PER_COMBO_LEVEL = 0.05f;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BONUS_EXPERIENCE_PER_COMBO_LEVEL * 100f);
    }

    public override void Equip()
    {
        // The value is added rather than assigned, so it stacks with other sources of this bonus.
        runManager.CharacterSheet.BonusExperienceRatePerComboLevel += BONUS_EXPERIENCE_PER_COMBO_LEVEL;
    }
    public override void Unequip()
    {

    }
}
