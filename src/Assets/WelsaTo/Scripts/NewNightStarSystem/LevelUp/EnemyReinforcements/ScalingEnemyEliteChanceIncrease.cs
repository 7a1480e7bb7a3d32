/*
 * Difficulty bonus that raises the elite spawn probability by 0.01 after every completed night.
 * Add subscribes OnDayComplete to the level manager's OnNightComplete event and Remove
 * unsubscribes it, so the growth runs only between those two calls. Increases already applied
 * stay.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScalingEnemyEliteChanceIncrease : EnemyDifficultyBonus
{
    private const float ELITE_CHANCE_INCREASE = 0.01f;

    private bool startAtNight10;

    public override string Description => string.Format(base.Description, 1f.ToString());

    public override bool CanUseAsRandomDifficultyBonus => false;

    public ScalingEnemyEliteChanceIncrease(bool start_at_night_10 = false)
    {
        startAtNight10 = start_at_night_10;
    }

    public ScalingEnemyEliteChanceIncrease() { }

    public override void Add()
    {
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    /// <summary>
    /// Skipped while startAtNight10 is set and NightsSurvived is below 10. Otherwise each call adds
    /// 0.01, so five counted nights give +0.05.
    /// </summary>
    private void OnDayComplete()
    {
        if (startAtNight10 && levelManager.NightsSurvived < 10)
        {
            return;
        }

        levelManager.EnemyEliteProbability += ELITE_CHANCE_INCREASE;
    }

    public override void Remove()
    {
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
