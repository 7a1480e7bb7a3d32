/// <summary>
/// Defines a thrown-spear talent that overrides projectilesToThrow to 2 and scales damage with
/// attack damage. FireProjectile sets every spear it launches to maximum piercing through
/// EnableMaxPiercing.
/// </summary>
public class SpearsTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Spears!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw " + projectilesToThrow.ToString() + " Spears in random directions that deal " + damage.ToString() + " " + StringUtility.FormatTextToCalculation((attackDamageScaling * ONE_HUNDRED).ToString() + "% Attack Damage", true, false) + " Damage and pierces all enemies hit"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Epic; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Spear"; }
    }
    protected override int projectilesToThrow
    {
        get { return 2; }
    }
    protected override string GetLocalizedDescription()
    {
        // Placeholders here run interval, projectile count, damage, then attack-damage percentage,
        // so the localized template must expect the count second.
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), projectilesToThrow, damage, attackDamageScaling * ONE_HUNDRED);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        // A null bullet is returned untouched, so piercing is enabled only on projectiles the base
        // actually created.
        if (bullet == null) return null;
        bullet.EnableMaxPiercing();

        return bullet;
    }
}
