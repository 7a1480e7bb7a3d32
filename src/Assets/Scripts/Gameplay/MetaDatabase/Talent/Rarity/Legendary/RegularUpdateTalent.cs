/// <summary>
/// At the end of every night grants five full levels of experience and then runs the base proc.
/// Equip subscribes OnNightComplete to the level manager's night-complete event.
/// </summary>
public class RegularUpdateTalent : Talent
{
    private const int LEVEL_UPS = 5;

    public override string ReferenceName => "Regular Update";
    public override string Description => "At the end of each Night you Level Up " + LEVEL_UPS.ToString() + " times";
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatTattyChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), LEVEL_UPS);
    }

    public override void Equip()
    {
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // Each pass reads ExperienceForNextLevelUp again, after the previous grant, instead of
        // reading it once before the loop.
        for (int i = 0; i < LEVEL_UPS; i++)
        {
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
        }

        ProcTalent();
    }
}
