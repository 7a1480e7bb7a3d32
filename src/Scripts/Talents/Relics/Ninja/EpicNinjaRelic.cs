/*
 * Each completed night adds a flat 0.01 to CriticalStrikeChance, for example 0.05 becomes 0.06.
 * The description shows this as 1.
 */
using UnityEngine;

public class EpicNinjaRelic : EpicRelic
{
    private const float CRIT_STRIKE_TO_ADD = 0.01f;
    public override string PositiveDescription => string.Format(base.PositiveDescription, CRIT_STRIKE_TO_ADD * 100f);

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        runManager.CharacterSheet.CriticalStrikeChance += CRIT_STRIKE_TO_ADD;
    }
}
