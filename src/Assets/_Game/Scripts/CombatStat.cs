/// <summary>
/// Stats that classes and talents refer to; None is 0, and GameAssets gives every value an icon.
/// </summary>
public enum CombatStat
{
    None, AttackDamage, AttackSpeed, CriticalStrikeRating, Range, Knockback, Lifesteal, Size, ShotsPerBasicAttack,
    ReloadTime, AbilityPower, AbilityCriticalStrikeChance, CooldownReduction, ResourceRegeneration,
    HealthRegeneration, ParryChance, Luck, Influence, ExperienceGain, HelperHealth, HelperDamage, OrbCount,
    OrbDamage
}
