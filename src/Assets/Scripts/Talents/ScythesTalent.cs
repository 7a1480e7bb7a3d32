/*
 * Defines a thrown-scythe talent, with its base attack-damage scaling overridden to ONE_HALF, that
 * applies the Feared status to each enemy it damages. FireProjectile hooks OnAttackHit to every
 * scythe's damage event. The descriptions name the effect from the first entry of
 * GetStatusEffectsToDisplay.
 */
using System.Collections.Generic;

public class ScythesTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Scythes!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Scythe in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation((attackDamageScaling * ONE_HUNDRED).ToString() + "% Attack Damage", true, false) + " Damage and applies " + StatusEffectsToDisplay()[0].Name; }
    }

    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }
    protected override string projectilePrefabReference
    {
        get { return "Scythe"; }
    }
    protected override float baseAttackDamageScaling
    {
        get { return ONE_HALF; }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, attackDamageScaling * ONE_HUNDRED, StatusEffectsToDisplay()[0].Name);
    }

    /// <summary>
    /// Index 0 is read by both descriptions, so Feared must remain the first entry.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> list = new List<StatusEffect>();
        list.Add(new FearedStatusEffect());
        return list;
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

        // Each damaging hit tries to add a new Feared instance, and TryAddStatusEffect decides
        // whether it is applied.
        enemy.TryAddStatusEffect(new FearedStatusEffect());
    }
}
