/*
 * After Add, each completed night adds 0.1 to the level manager's CurrentEnemyBonusHealthRatio,
 * shown as 10 in the description. Remove detaches the OnNightComplete listener and leaves past
 * increases in place. The gain is additive: three counted nights add 0.3.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScalingEnemyHealthIncrease : EnemyDifficultyBonus
{
    private const float ENEMY_HEALTH_INCREASE_RATIO = 0.1f;

    private bool startAtNight10;

    public override string Description => string.Format(base.Description, ENEMY_HEALTH_INCREASE_RATIO * 100);

    public override bool CanUseAsRandomDifficultyBonus => false;

    /// <summary>
    /// Writing new ScalingEnemyHealthIncrease() binds to the parameterless constructor, so
    /// startAtNight10 stays false unless true is passed explicitly.
    /// </summary>
    public ScalingEnemyHealthIncrease(bool start_at_night_10 = false)
    {
        startAtNight10 = start_at_night_10;
    }

    public ScalingEnemyHealthIncrease() { }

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

        levelManager.CurrentEnemyBonusHealthRatio += ENEMY_HEALTH_INCREASE_RATIO;
    }

    public override void Remove()
    {
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
