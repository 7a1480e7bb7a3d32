/*
 * Each completed night cuts ReloadTime by 1% of its current value and keeps TimeBetweenAttacks no
 * longer than the new ReloadTime.
 */
using UnityEngine;

public class EpicBanditRelic : EpicRelic
{
    private const float RELOAD_SPEED_INCREASE = 0.01f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, RELOAD_SPEED_INCREASE * 100f);

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        float reload_time_to_subtract = runManager.CharacterSheet.ReloadTime * RELOAD_SPEED_INCREASE;

        runManager.CharacterSheet.ReloadTime -= reload_time_to_subtract;

        // For example, a reload time of 2.0 becomes 1.98, and a TimeBetweenAttacks of 2.0 is
        // lowered to 1.98 as well.
        if (runManager.CharacterSheet.TimeBetweenAttacks > runManager.CharacterSheet.ReloadTime)
        {
            runManager.CharacterSheet.TimeBetweenAttacks = runManager.CharacterSheet.ReloadTime;
        }
    }
}
