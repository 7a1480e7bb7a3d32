/*
 * Sets the character sheet flag AdditionalEnemyTypesAtNight10And15 when added. It is never offered
 * randomly, and Remove leaves the flag set.
 */
using UnityEngine;

public class MoreEnemyTypes : EnemyDifficultyBonus
{
    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add()
    {
        runManager.CharacterSheet.AdditionalEnemyTypesAtNight10And15 = true;
    }

    public override void Remove()
    {
    }
}
