/*
 * Difficulty bonus that lowers maximum health by 5 through the run manager when added. Remove is
 * empty, so the loss stays after removal.
 */
using UnityEngine;

public class LowerMaximumHealth : EnemyDifficultyBonus
{
    public const int PLAYER_HEALTH_REDUCTION = 5;

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override string Description => string.Format(base.Description, PLAYER_HEALTH_REDUCTION);

    public override void Add()
    {
        runManager.RemoveMaxHealth(PLAYER_HEALTH_REDUCTION);
    }

    public override void Remove()
    {

    }
}
