/// <summary>
/// Gold-cost talent that charges 10000 gold and multiplies gold per tick by four. Order matters
/// with additive income: 5 per tick becomes 20, but a Side Hustle learnt afterwards adds an
/// unmultiplied 5.
/// </summary>
[Category("Core")]
public class MarketingTalent : GoldCostTalent
{
    public override int GoldCost => 10000;

    public override string ReferenceName
    {
        get
        {
            return "Marketing Push";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Quadruple your passive income";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldCost);
    }

    public override void Equip()
    {
        base.Equip();

        runManager.CharacterSheet.GoldPerTick *= 4;
    }
}
