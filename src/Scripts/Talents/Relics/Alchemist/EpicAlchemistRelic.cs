/*
 * Each completed night lowers AbilityCooldownRatio by 2% of its current value, with the cut capped
 * at 0.02.
 */
using UnityEngine;

public class EpicAlchemistRelic : EpicRelic
{
    private const float COOLDOWN_REDUCTION_TO_GAIN = 0.02f;

    public override string PositiveDescription { get => string.Format(base.PositiveDescription, COOLDOWN_REDUCTION_TO_GAIN * 100f); }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        // For example, a ratio of 1.0 loses 0.02 and becomes 0.98; a ratio of 0.5 loses 0.01 and
        // becomes 0.49. Above 1.0, the cap holds the cut at 0.02.
        float cooldown_reduction_to_gain = Mathf.Min(runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_TO_GAIN, COOLDOWN_REDUCTION_TO_GAIN);

        runManager.CharacterSheet.AbilityCooldownRatio -= cooldown_reduction_to_gain;
    }
}
