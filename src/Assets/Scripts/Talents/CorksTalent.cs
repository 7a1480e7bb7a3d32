/*
 * Defines a thrown-cork talent that throws twice as often as the base rate and deals damage equal
 * to ability power, with a minimum of 1. It also sets a small knockback override on each cork it
 * launches.
 */
using UnityEngine;

public class CorksTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Corks!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Cork in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation(ABILITY_POWER_RATIO.ToString() + " x Ability Power", true, false) + " damage"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Cork"; }
    }
    protected override float timeBetweenThrows
    {
        // Halving the base interval doubles the throw rate, e.g. 2 seconds becomes 1, but the
        // result never drops below the absolute minimum.
        get { return Mathf.Max(ABSOLUTE_MINIMUM_TIME_BETWEEN_THROWS, base.timeBetweenThrows * CORK_ATTACK_RATE_MULTIPLIER); }
    }
    protected override int damage
    {
        get
        {
            // Mathf.Max keeps damage at 1 or more when a low multiplier rounds down, e.g. 0.4 × 1
            // rounds to 0 and is raised to 1.
            if (runManager != null) return Mathf.Max(1, Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier * ABILITY_POWER_RATIO));
            return 1;
        }
    }

    private const float CORK_ATTACK_RATE_MULTIPLIER = 0.5f;
    private const int ABILITY_POWER_RATIO = 1;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, ABILITY_POWER_RATIO);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;
        bullet.KnockbackOverride = 0.05f;

        return bullet;
    }
}
