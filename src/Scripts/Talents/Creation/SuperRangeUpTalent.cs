/// <summary>
/// Rare variant of the range-up talent that points its localisation at "RangeUp" and overrides both
/// bonuses to 0.2 attack range and 0.2 projectile speed.
/// </summary>
public class SuperRangeUpTalent : RangeUpTalent
{
    public const float SUPER_ATTACK_RANGE_INCREASE = 0.2f;
    public const float SUPER_PROJECTILE_SPEED_INCREASE = 0.2f;

    protected override string LocalisationReference => "RangeUp";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override float AttackRangeIncrease => SUPER_ATTACK_RANGE_INCREASE;
    public override float ProjectileSpeedIncrease => SUPER_PROJECTILE_SPEED_INCREASE;
}
