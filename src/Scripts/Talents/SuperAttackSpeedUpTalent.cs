/// <summary>
/// Rare attack speed talent that reports AttackSpeedUp as its localisation reference and cuts time
/// between attacks by 0.1.
/// </summary>
public class SuperAttackSpeedUpTalent : AttackSpeedUpTalent
{
    protected override string LocalisationReference { get { return "AttackSpeedUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float TimeBetweenAttacksReduction { get { return 0.1f; } }
}
