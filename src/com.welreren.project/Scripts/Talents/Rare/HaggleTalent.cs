/*
 * Cuts shop prices by multiplying the shop cost multiplier by 0.9 on equip.
 */
using UnityEngine;

public class HaggleTalent : Talent
{
    private const float COST_RATIO = 0.1f;
    public override string ReferenceName => "Haggle";
    public override string Description => $"All Shop Prices are reduced by {COST_RATIO * 100f}%";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COST_RATIO * 100f);
    }

    public override void Equip()
    {
        // The change is multiplicative, so two applications give 0.81, not 0.8.
        runManager.CharacterSheet.ShopCostMultiplier *= (1f - COST_RATIO);
    }
}
