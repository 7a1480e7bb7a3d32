/*
 * Difficulty bonus that removes 5 maximum magic through RemoveMaxResource with the flag set to
 * true. The description shows 5, and Remove restores nothing.
 */
using UnityEngine;

public class LowerMaximumMagic : EnemyDifficultyBonus
{
    public const int PLAYER_MAGIC_REDUCTION = 5;

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override string Description => string.Format(base.Description, PLAYER_MAGIC_REDUCTION);

    public override void Add()
    {
        runManager.RemoveMaxResource(PLAYER_MAGIC_REDUCTION, true);
    }

    public override void Remove()
    {
    }
}
