/// <summary>
/// Defines a thrown-dagger talent scaled by attack damage whose projectiles carry their own
/// critical strike chance; FireProjectile writes CRITICAL_STRIKE_CHANCE onto each bullet as a crit
/// override.
/// </summary>
public class DaggersTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Daggers!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Dagger in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation((attackDamageScaling * ONE_HUNDRED).ToString() + "% Attack Damage", true, false) + " Damage have a " + (CRITICAL_STRIKE_CHANCE * ONE_HUNDRED).ToString() + "% chance to Critically Strike"; }
    }

    /// <summary>
    /// Stored as a fraction; the descriptions multiply it by ONE_HUNDRED to show it as a
    /// percentage.
    /// </summary>
    private const float CRITICAL_STRIKE_CHANCE = ONE_HALF;

    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }
    protected override string projectilePrefabReference
    {
        get { return "Dagger"; }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }

    protected override string GetLocalizedDescription()
    {
        // Placeholder order is interval, damage, attack-damage percentage, then crit percentage,
        // to match the localized template.
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, attackDamageScaling * ONE_HUNDRED, CRITICAL_STRIKE_CHANCE * ONE_HUNDRED);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        // A null bullet is passed straight back, so no override is set when the base throw
        // produced nothing.
        if (bullet == null) return null;
        bullet.CritChanceOverride = CRITICAL_STRIKE_CHANCE;

        return bullet;
    }
}
