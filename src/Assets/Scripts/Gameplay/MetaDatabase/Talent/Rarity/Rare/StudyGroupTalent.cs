/// <summary>
/// Raises the character sheet's Exam Question proc chance bonus by 0.1 when equipped.
/// </summary>
public class StudyGroupTalent : Talent
{
    private const float PROC_CHANCE_INCREASE = 0.1f;

    public override string ReferenceName => "Study Group";
    public override string Description => "Increases the Activation Chance of all Exam Question Talents by " + (PROC_CHANCE_INCREASE * 100f).ToString() + "%";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE_INCREASE * 100f);
    }

    public override void Equip()
    {
        // Every Exam Question reads this bonus live in ProcChance, so a base chance of 0.5 becomes
        // 0.6, still clamped at 1.
        runManager.CharacterSheet.ExamQuestionProcChanceIncrease += PROC_CHANCE_INCREASE;
    }
}
