/// <summary>
/// Gives each Common talent learned a 35% roll, and each success swaps the talent just counted for
/// a rerolled version of it.
/// </summary>
public class EurekaTalent : OnTalentLearntTalent
{
    private const float UPGRADE_CHANCE = 0.35f;

    public override string ReferenceName => "Eureka!";

    public override string Description => $"Learning Common Talents has a {35f}% chance of upgrading them to Rare Talents that give double value";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override TalentRarity RequiredRarity => TalentRarity.Common;

    /// <summary>
    /// Feeds the base class roll, and with the default Requirement of 1 and no once-only flag,
    /// every roll that lands fires a proc.
    /// </summary>
    public override float ProcChance => UPGRADE_CHANCE;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 0.35f * 100f);

    public override void Equip()
    {
        base.Equip();
        // Purchases also pass through the base filter and roll. base.Equip must run first because
        // it builds the type list that the filter reads.
        this.talentManager.OnTalentPurchased.AddListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentLearnt));
    }

    public override void Unequip() => this.talentManager.OnTalentPurchased.RemoveListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentLearnt));

    public override void ProcTalent()
    {
        base.ProcTalent();
        // The target name is the learned talent's type name with "Super" in front.
        var rare_talent = this.mostRecentPurchasedTalent.RerollTalent("Super" + this.mostRecentPurchasedTalent.GetType().ToString(), TalentRarity.None, "");

        // to prevent doubling cost
        this.runManager.TalentPointsSpent -= rare_talent.Cost;
    }
}
