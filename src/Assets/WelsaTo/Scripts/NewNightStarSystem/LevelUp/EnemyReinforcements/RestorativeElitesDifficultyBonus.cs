/*
 * Turns on the level manager's HasRestorativeElites flag when added. It is never picked randomly,
 * and Remove does not clear it.
 */
using UnityEngine;

public class RestorativeElitesDifficultyBonus : EnemyDifficultyBonus
{
    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add()
    {
        levelManager.HasRestorativeElites = true;
    }

    public override void Remove()
    {
    }
}
