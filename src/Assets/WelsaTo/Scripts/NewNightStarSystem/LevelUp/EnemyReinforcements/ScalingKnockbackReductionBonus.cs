/*
 * Grows CurrentEnemyKnockbackReductionRatio by 0.01 per completed night while its listener is
 * attached. Add attaches OnDayComplete to OnNightComplete and Remove detaches it; the description
 * always shows 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScalingKnockbackReductionBonus : EnemyDifficultyBonus
{
    private const float KNOCKBACK_REDUCTION = 0.01f;

    private bool startAtNight10;

    public override string Description => string.Format(base.Description, 1f);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public ScalingKnockbackReductionBonus(bool start_at_night_10 = false)
    {
        startAtNight10 = start_at_night_10;
    }

    public ScalingKnockbackReductionBonus() { }

    public override void Add()
    {
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    /// <summary>
    /// Ten counted nights add 0.1 in total. With startAtNight10 on, calls made before
    /// NightsSurvived reaches 10 return early.
    /// </summary>
    private void OnDayComplete()
    {
        if (startAtNight10 && levelManager.NightsSurvived < 10)
        {
            return;
        }

        levelManager.CurrentEnemyKnockbackReductionRatio += KNOCKBACK_REDUCTION;
    }

    public override void Remove()
    {
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
