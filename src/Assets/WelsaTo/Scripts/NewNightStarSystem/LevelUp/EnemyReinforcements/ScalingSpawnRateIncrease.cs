/*
 * Shortens BaseTimeBetweenEnemySpawns by 3 percent after every completed night while listening to
 * OnNightComplete, with an optional start at night 10. SpawnRateIncreaseRatio is a public field,
 * and the description shows it times 100.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScalingSpawnRateIncrease : EnemyDifficultyBonus
{
    private bool startAtNight10;

    public float SpawnRateIncreaseRatio = 0.03f;

    public override string Description => string.Format(base.Description, 100f * SpawnRateIncreaseRatio);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public ScalingSpawnRateIncrease(bool start_at_night_10 = false)
    {
        startAtNight10 = start_at_night_10;
    }

    public ScalingSpawnRateIncrease() { }

    public override void Add()
    {
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    private void OnDayComplete()
    {
        if (startAtNight10 && levelManager.NightsSurvived < 10)
        {
            return;
        }

        // Multiplicative: 10 becomes 9.7, then 9.409. The interval shrinks toward zero but does
        // not reach it while the ratio stays below 1.
        levelManager.BaseTimeBetweenEnemySpawns *= (1f - SpawnRateIncreaseRatio);
    }

    public override void Remove()
    {
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
