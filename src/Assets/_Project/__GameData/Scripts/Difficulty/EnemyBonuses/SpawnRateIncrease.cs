/// <summary>
/// Each Add multiplies BaseTimeBetweenEnemySpawns by one minus SpawnRateIncreaseRatio, so 2.0
/// becomes 1.8 at 0.1. Random draws stop once TimeBetweenEnemySpawns is 0.25 or less.
/// </summary>
public class SpawnRateIncrease : EnemyDifficultyBonus
{
    public override bool CanUseAsRandomDifficultyBonus => levelManager.TimeBetweenEnemySpawns > 0.25f;
    public override string Description => string.Format(base.Description, 100f * SpawnRateIncreaseRatio);
    public override string IconReference => "CooldownReduction";

    public virtual float SpawnRateIncreaseRatio => 0.1f;

    public override void Add ()
    {
        levelManager.BaseTimeBetweenEnemySpawns *= 1f - SpawnRateIncreaseRatio;
    }

    public override void Remove ()
    {
        return;
    }
}
