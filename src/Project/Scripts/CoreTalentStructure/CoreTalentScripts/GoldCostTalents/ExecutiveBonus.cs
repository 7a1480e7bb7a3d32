/*
 * Gold-cost talent that charges 50000 gold and then adds the remaining gold again. The base charge
 * runs first, so 60000 gold drops to 10000 and then becomes 20000, which doubles only what is left
 * after paying.
 */
using System;

[Category("Core")]
public class ExecutiveBonusTalent : GoldCostTalent
{
    public override int GoldCost => 50000;

    public override string ReferenceName
    {
        get
        {
            return "Executive Bonus";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Double your remaining Gold";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldCost);
    }

    public override void Equip()
    {
        base.Equip();
        runManager.PlayerInstance.Resource.ChangeCurrentResource(runManager.PlayerInstance.Resource.CurrentValue);
    }
}
