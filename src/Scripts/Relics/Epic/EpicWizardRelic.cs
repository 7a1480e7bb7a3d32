/*
 * Each completed night adds 0.05 to the ability power multiplier, shown as 5 (0.05 × 100); after
 * four nights the bonus totals 0.2.
 */
using UnityEngine.Events;

public class EpicWizardRelic : EpicRelic
{
    private const float ABILITY_POWER_TO_GAIN = 0.05f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, ABILITY_POWER_TO_GAIN * 100f);

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_TO_GAIN;
    }
}
