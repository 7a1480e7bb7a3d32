/// <summary>
/// Rare cooldown talent with ratio 0.1, so it removes at most 0.1, shown as 10%.
/// </summary>
public class SuperCooldownReductionTalent : CooldownReductionTalent
{
    protected override string LocalisationReference { get { return "CooldownReduction"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float CooldownReductionRatio { get { return 0.1f; } }
}
