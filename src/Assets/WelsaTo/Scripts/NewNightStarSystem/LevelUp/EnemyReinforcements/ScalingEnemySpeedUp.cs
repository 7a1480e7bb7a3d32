/*
 * Adds 0.01 to CurrentEnemyBonusSpeedRatio each time the level manager's OnNightComplete fires
 * between Add and Remove. It can optionally hold off until 10 nights are survived.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScalingEnemySpeedUp : EnemyDifficultyBonus
{
    private const float SPEED_INCREASE_RATIO = 0.01f;

    private bool startAtNight10;

    /// <summary>
    /// The literal 1 is shown rather than a value derived from SPEED_INCREASE_RATIO, so editing
    /// that constant leaves the text at 1.
    /// </summary>
    public override string Description => string.Format(base.Description, 1f);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public ScalingEnemySpeedUp(bool start_at_night_10 = false)
    {
        startAtNight10 = start_at_night_10;
    }

    public ScalingEnemySpeedUp() { }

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

        levelManager.CurrentEnemyBonusSpeedRatio += SPEED_INCREASE_RATIO;
    }

    public override void Remove()
    {
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
