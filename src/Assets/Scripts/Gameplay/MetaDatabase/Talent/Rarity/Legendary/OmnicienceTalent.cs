/// <summary>
/// Counts calls to ProcTalent and grants one extra level on every fourth call. At
/// LEVEL_UPS_FOR_BONUS_TALENT the counter resets, a full level of experience is granted, and only
/// then does the base proc run.
/// </summary>
public class OmnicienceTalent : OnLevelUpTalent
{
    private const int LEVEL_UPS_FOR_BONUS_TALENT = 4;
    private int levelUpsSinceProc = 0;

    public override string ReferenceName => "Omniscience";
    public override string Description => "Every " + LEVEL_UPS_FOR_BONUS_TALENT.ToString() + " Level Ups, you gain an additional Level";
    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override string Enhancement => string.Format(base.Enhancement, LEVEL_UPS_FOR_BONUS_TALENT);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), LEVEL_UPS_FOR_BONUS_TALENT);
    }

    public override void ProcTalent()
    {
        levelUpsSinceProc += 1;

        // Example: calls one to three only raise the counter, and the fourth resets it to 0 and
        // grants the bonus level.
        if (levelUpsSinceProc >= LEVEL_UPS_FOR_BONUS_TALENT)
        {
            levelUpsSinceProc = 0;
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
            levelUpsSinceProc = 0;
            base.ProcTalent();
        }
    }
}
