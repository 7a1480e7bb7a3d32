/// <summary>
/// Each Add lengthens levelManager.TimePerDay by 5. The bonus stays a random option while days are
/// under 60 in endless mode or under 90 otherwise, so 85 becomes 90 and then no longer qualifies.
/// </summary>
public class LongerDaysDifficultyBonus : EnemyDifficultyBonus
{
    private const float DAY_TIME_INCREASE = 5f;

    public override bool CanUseAsRandomDifficultyBonus
    {
        get
        {
            if (levelManager.EndlessModeEnabled)
                return levelManager.TimePerDay < 60f;
            return levelManager.TimePerDay < 90f;
        }
    }

    public override string Description => string.Format(base.Description, DAY_TIME_INCREASE);

    public override string IconReference => "CriticalTiming";

    public override void Add ()
    {
        levelManager.TimePerDay += DAY_TIME_INCREASE;
    }

    public override void Remove ()
    {
        return;
    }
}
