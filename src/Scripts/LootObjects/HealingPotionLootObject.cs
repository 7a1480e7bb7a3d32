/*
 * On pickup, heals the player by 5.
 */
using UnityEngine;

public class HealingPotionLootObject : LootObject
{
    const int AMOUNT_TO_HEAL = 5;

    public override void ActiveLootEffect()
    {
        base.ActiveLootEffect();

        runManager.PlayerInstance.Heal(AMOUNT_TO_HEAL);
    }
}
