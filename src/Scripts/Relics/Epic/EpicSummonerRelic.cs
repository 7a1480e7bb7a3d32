/*
 * Each completed night adds 0.01 to raw lifesteal chance, shown as 1 (0.01 × 100); after five
 * nights the bonus totals 0.05.
 */
using UnityEngine.Events;

public class EpicSummonerRelic : EpicRelic
{
    private const float LIFESTEAL_TO_GAIN = 0.01f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, LIFESTEAL_TO_GAIN * 100f);

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        runManager.CharacterSheet.RawLifestealChance += LIFESTEAL_TO_GAIN;
    }
}
