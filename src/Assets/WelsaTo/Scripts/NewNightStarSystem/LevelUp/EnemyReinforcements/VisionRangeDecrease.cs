/*
 * Subtracts 0.05 from the character sheet's TalentViewDistanceBonusRatio on each Add, shown as 5
 * in the description. Remove leaves the reduction in place.
 */
using UnityEngine;

public class VisionRangeDecrease : EnemyDifficultyBonus
{
    private const float VISION_RANGE_DECREASE = 0.05f;
    public override string Description => string.Format(base.Description, VISION_RANGE_DECREASE * 100);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add()
    {
        runManager.CharacterSheet.TalentViewDistanceBonusRatio -= VISION_RANGE_DECREASE;
    }

    public override void Remove()
    {

    }
}
