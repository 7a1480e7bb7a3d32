/*
 * Gold-cost talent whose Equip charges its gold through the base class and then triples the loose
 * change multiplier. The multiplication compounds, so two copies turn a 1.0 multiplier into 9.0.
 */
using UnityEngine;

[Category("Core")]
public class DeepPocketsTalent : GoldCostTalent
{
    private const float DEEP_POCKETS_INCREASE = 3.0f;

    public override int GoldCost => 500;

    public override string ReferenceName
    {
        get
        {
            return "Deep Pockets";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Triple the Gold granted by Loose Change";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    { 
        return string.Format(base.GetLocalizedDescription(), GoldCost);
    }

    public override void Equip()
    {
        base.Equip();
        runManager.CharacterSheet.LooseChangeMultiplier *= DEEP_POCKETS_INCREASE;
    }
}
