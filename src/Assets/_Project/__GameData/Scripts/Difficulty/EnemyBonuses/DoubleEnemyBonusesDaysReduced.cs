/*
 * Never drawn at random. Each Add lowers levelManager.DaysForDoubleEnemyDifficultyBonusesOffset by
 * 5, the value the description also shows, and Remove restores nothing.
 */
using UnityEngine;

public class DoubleEnemyBonusesDaysReduced : EnemyDifficultyBonus
{
    private const int DAY_REDUCTION = 5;
    public override string Description => string.Format (base.Description, DAY_REDUCTION);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add ()
    {
        levelManager.DaysForDoubleEnemyDifficultyBonusesOffset -= DAY_REDUCTION;
    }

    public override void Remove ()
    {
        return;
    }
}
