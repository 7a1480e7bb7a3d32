/*
 * Lowers shop prices when every talent on offer shares one rarity. On shop entry and after each
 * reroll, it first adds back any reduction it made earlier. It then compares each talent's rarity
 * with the first one's and returns at the first mismatch. If all match, ProcTalent cuts
 * ShopCostMultiplier by 20% of its current value and stores the cut, so the next entry or reroll
 * can restore it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SlotMachineTalent : Talent
{
    const float SHOP_COST_REDUCTION_RATIO = .2f;
    float costRatioReduced;
    public override string ReferenceName => "Slot Machine";

    public override string Description => $"If all Talents in the Shop have the same Rarity their cost is reduced by {SHOP_COST_REDUCTION_RATIO * 100f}%";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), SHOP_COST_REDUCTION_RATIO * 100f);
    }

    public override void Equip()
    {
        runManager.OnShopEntered.AddListener(OnShopEnteredOrRerolled);
        runManager.OnShopRerollComplete.AddListener(OnShopEnteredOrRerolled);
    }

    private void OnShopEnteredOrRerolled()
    {
        // Restoring first keeps reductions from compounding: 1.0 drops to 0.8, with 0.2 stored,
        // and the next reroll returns it to 1.0 before checking again.
        runManager.CharacterSheet.ShopCostMultiplier += costRatioReduced;
        costRatioReduced = 0f;
        List<Talent> talents = runManager.TalentShopContents.Talents;
        TalentRarity rarity = talents.FirstOrDefault().Rarity;
        for(int i = 0;i < talents.Count;i++)
        {
            if(talents[i].Rarity != rarity)
            {
                return;
            }
        }
        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // A multiplier of zero or below gets no cut, and costRatioReduced stays 0 from the reset
        // above.
        if (runManager.CharacterSheet.ShopCostMultiplier <= 0f) return;
        float val = runManager.CharacterSheet.ShopCostMultiplier * SHOP_COST_REDUCTION_RATIO;
        runManager.CharacterSheet.ShopCostMultiplier -= val;
        costRatioReduced = val;
    }
}
