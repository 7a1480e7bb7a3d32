/// <summary>
/// Defines a thrown-katana talent scaled by attack damage that adds extra combo points when a
/// katana kills. FireProjectile hooks OnAttackHit to each katana's damage event, and the handler
/// counts only hits after which the enemy is dead.
/// </summary>
public class KatanasTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Katanas!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Katana in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation((attackDamageScaling * ONE_HUNDRED).ToString() + "% Attack Damage", true, false) + " Damage, if it kills an enemy it grants " + ADDITIONAL_COMBO_KILLS.ToString() + " additional Combo Points"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Katana"; }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }

    private const int ADDITIONAL_COMBO_KILLS = 2;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, attackDamageScaling * ONE_HUNDRED, ADDITIONAL_COMBO_KILLS);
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

        // Hits that leave the enemy alive end here, so only kills give combo points.
        if (!enemy.Dead) return;

        // IncrementComboCount takes no amount, so it is called once per extra point: twice, since
        // ADDITIONAL_COMBO_KILLS is 2.
        for (int i = 0; i < ADDITIONAL_COMBO_KILLS; i++)
        {
            runManager.IncrementComboCount();
        }
    }
}
