/// <summary>
/// Gold-cost talent that charges 10000 gold and at once grants 100 gold per current run level, read
/// at equip time. The base charge comes first, so at level 30 the net change is -7000 gold.
/// </summary>
[Category("Core")]
public class ExpertiseTalent : GoldCostTalent
{
    private const int GOLD_PER_LEVEL = 100;

    public override int GoldCost => 10000;

    public override string ReferenceName
    {
        get
        {
            return "Expertise";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Gain " + goldToGain + " " + StringUtility.FormatTextToCalculation(GOLD_PER_LEVEL + " x Level") + " Gold";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Epic;

    private int goldToGain 
    { 
        get 
        { 
            return GOLD_PER_LEVEL * runManager.Level; 
        } 
    }

    protected override string GetLocalizedDescription()
    {
        // Template slots: {0} cost, {1} gold for the current level, {2} per-level rate.
        return string.Format(base.GetLocalizedDescription(), GoldCost, goldToGain, GOLD_PER_LEVEL);
    }

    public override void Equip()
    {
        base.Equip();

        runManager.PlayerInstance.Resource.ChangeCurrentResource(goldToGain);
    }
}
