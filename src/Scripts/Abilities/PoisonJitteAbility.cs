/*
 * A directional projectile ability that throws a piercing Jitte for 6 damage and poisons the
 * enemies it hits. The base class fires the projectile. This override then reconfigures it and
 * hooks a collision listener that adds Poisoned to each enemy unit touched.
 */
using UnityEngine;

public class PoisonJitteAbility : ProjectileAbility
{
    const string JITTE_PREFAB_REFERENCE = "Jitte";

    public override float ProjectileRange { get { return 6.5f; } }
    public override string ReferenceName { get { return "Poison Jitte"; } }
    public override string Description { get { return "Throw a Jitte that pierces enemies and deals " + Damage.ToString() + " damage and applies " + StatusEffectsToDisplay()[0].Name; } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), Damage, StatusEffectsToDisplay()[0].Name);

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 12; } }
    public override bool HasMomentum => true;

    public override float ProjectileSpeed { get { return 7.0f; } }
    public override bool RotateToDirection { get { return true; } }
    public override GameObject ProjectilePrefab { get { return resourcesManager.GetAbilityPrefab(JITTE_PREFAB_REFERENCE); } }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> statusEffects = new System.Collections.Generic.List<StatusEffect>();
        statusEffects.Add(new PoisonedStatusEffect());
        return statusEffects;
    }

    public override int BaseDamage { get { return 6; } }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet projectile = base.FireProjectile(direction);
        // The base fire may return null, which is passed through without any configuration.
        if (projectile == null)
            return null;

        projectile.SetColliderStretchSetting(ColliderStretchSetting.General);
        projectile.Tags.Clear();
        // Listens on OnAttackCollided, so the handler runs on each collision the projectile
        // reports rather than on a damage event.
        projectile.OnAttackCollided.AddListener(OnUnitDamaged);
        // Max piercing lets one throw pass through, and so poison, several enemies.
        projectile.EnableMaxPiercing();
        return projectile;
    }

    private void OnUnitDamaged(Attack attack, Unit unit)
    {
        // Only enemy units receive Poisoned; other units the jitte collides with are ignored.
        if (unit is EnemyUnit enemy)
            enemy.TryAddStatusEffect(new PoisonedStatusEffect());
    }
}
