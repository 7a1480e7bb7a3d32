/*
 * Lengthens TimePerDay on the level manager by one after each completed night once added, until
 * Remove detaches the OnNightComplete listener. The description shows the same 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScalingLongerDays : EnemyDifficultyBonus
{
    private const float DAY_TIME_INCREASE = 1f;

    private bool startAtNight10;

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override string Description => string.Format(base.Description, DAY_TIME_INCREASE);

    public ScalingLongerDays(bool start_at_night_10 = false)
    {
        startAtNight10 = start_at_night_10;
    }

    public ScalingLongerDays() { }

    public override void Add()
    {
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    /// <summary>
    /// Additive, so a TimePerDay of 60 becomes 63 after three counted nights. startAtNight10
    /// suppresses calls made before 10 nights are survived.
    /// </summary>
    private void OnDayComplete()
    {
        if (startAtNight10 && levelManager.NightsSurvived < 10)
        {
            return;
        }

        levelManager.TimePerDay += DAY_TIME_INCREASE;
    }

    public override void Remove()
    {
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
