/// <summary>
/// Defines a thrown-flail talent scaled by attack damage that refills the player's rage when a
/// flail kills. FireProjectile hooks OnAttackHit to each flail's damage event. The handler grants
/// rage only if the enemy is already dead when the hit is reported.
/// </summary>
public class FlailsTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Flails!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Flail in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation((attackDamageScaling * ONE_HUNDRED).ToString() + "% Attack Damage", true, false) + " Damage and generates " + RAGE_TO_GAIN.ToString() + " Rage if it kills the enemy"; }
    }

    private const int RAGE_TO_GAIN = 5;

    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }
    protected override string projectilePrefabReference
    {
        get { return "Flail"; }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, attackDamageScaling * ONE_HUNDRED, RAGE_TO_GAIN);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;
        bullet.OnUnitDamaged.AddListener(OnAttackHit);

        return bullet;
    }

    public void OnAttackHit(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;
        if (enemy == null) return;

        // Checking Dead on the damage event turns it into a kill test: hits that don't kill return
        // here and grant nothing.
        if (!enemy.Dead) return;

        // Each killing flail grants RAGE_TO_GAIN, which is 5 rage, to the player instance.
        runManager.PlayerInstance.GainResource(RAGE_TO_GAIN);
    }
}
