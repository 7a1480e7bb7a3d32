/*
 * Lowers ShopCostMultiplier by 1 on the first shop entry, then restores it on the next shop entry
 * or the first reroll, whichever comes first.
 */
using UnityEngine;

public class RareBanditRelic : RareRelic
{
    private bool buffApplied = false;
    private const float COST_REDUCTION_TO_APPLY = 1f;

    protected override void Apply()
    {
        base.Apply();
        runManager.OnShopEntered.AddListener(OnShopEntered);
        runManager.OnShopRerollComplete.AddListener(OnShopRerolled);
    }

    private void OnShopEntered()
    {
        if (buffApplied)
        {
            RemoveBuff();
            return;
        }
        runManager.CharacterSheet.ShopCostMultiplier -= COST_REDUCTION_TO_APPLY;
        buffApplied = true;
    }

    private void OnShopRerolled()
    {
        RemoveBuff();
    }

    /// <summary>
    /// Also unsubscribes both handlers, so the discount happens only once; for example, a
    /// multiplier of 1 drops to 0 and returns to 1.
    /// </summary>
    private void RemoveBuff()
    {
        runManager.CharacterSheet.ShopCostMultiplier += COST_REDUCTION_TO_APPLY;
        runManager.OnShopEntered.RemoveListener(OnShopEntered);
        runManager.OnShopRerollComplete.RemoveListener(OnShopRerolled);
    }
}
