/*
 * Adds one to the player's current resource when collected, after the base effect.
 */
using UnityEngine;

public class TrophyLootObject : LootObject
{
    private const int TROPHIES_TO_ADD = 1;

    public override void ActiveLootEffect()
    {
        base.ActiveLootEffect();

        runManager.PlayerInstance.Resource.ChangeCurrentResource(TROPHIES_TO_ADD);
    }
}
