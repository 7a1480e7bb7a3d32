/// <summary>
/// Adds to base attack range and projectile speed together while equipped and subtracts both on
/// unequip, using two virtual amounts of 0.15 each.
/// </summary>
public class RangeUpTalent : Talent
{
    public const float ATTACK_RANGE_INCREASE = 0.15f;
    public const float PROJECTILE_SPEED_INCREASE = 0.15f;

    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Range Up"; } }
    /// <summary>
    /// Only the range amount appears in the text, as a raw number such as 0.15 rather than a
    /// percentage.
    /// </summary>
    public override string Description { get { return "Increases Attack Range by " + AttackRangeIncrease.ToString(); } }

    public virtual float AttackRangeIncrease => 0.15f;
    public virtual float ProjectileSpeedIncrease => 0.15f;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), AttackRangeIncrease);
    }

    public override void Equip()
    {
        // Unequip reverses both fields, so the two changes must stay paired.
        runManager.CharacterSheet.BaseRange += AttackRangeIncrease;
        runManager.CharacterSheet.ProjectileSpeed += ProjectileSpeedIncrease;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.BaseRange -= AttackRangeIncrease;
        runManager.CharacterSheet.ProjectileSpeed -= ProjectileSpeedIncrease;
    }
}
