/// <summary>
/// Rare ability power talent that reports AbilityPowerUp as its localisation reference and uses an
/// ability damage multiplier of 0.4.
/// </summary>
public class SuperAbilityPowerUpTalent : AbilityPowerUpTalent
{
    protected override string LocalisationReference { get { return "AbilityPowerUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float AbilityDamageMultiplier { get { return 0.4f; } }
}
