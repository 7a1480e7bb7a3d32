/// <summary>
/// Abstract base for talents bought with gold. Purchase also needs gold of at least GoldCost, and
/// Equip deducts it, so the overrides shown call base.Equip before their own effect.
/// </summary>
public abstract class GoldCostTalent : Talent
{
    public abstract int GoldCost { get; }

    public override string Description
    {
        get
        {
            return "Costs " + GoldCost + " Gold. ";
        }
    }

    public override bool CanBePurchased
    {
        get
        {
            return base.CanBePurchased && runManager.PlayerInstance.Resource.CurrentValue >= GoldCost;
        }
    }

    public override void Equip()
    {
        runManager.PlayerInstance.Resource.ChangeCurrentResource(-GoldCost);
    }
}
