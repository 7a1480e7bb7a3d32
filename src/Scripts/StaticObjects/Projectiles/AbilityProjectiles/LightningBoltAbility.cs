/*
 * Fires a bolt that doesn't move, fully piercing, placed a fixed distance ahead of the player; it
 * lasts half a second and shocks each enemy it damages. FirePosition sets where the base class
 * spawns the bullet. FireProjectile then adjusts that bullet and subscribes OnUnitHit to it. The
 * public DamageOverride and ApplyShocked fields let other code change the damage or turn off the
 * status effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningBoltAbility : ProjectileAbility
{
    public override string ReferenceName => "Lightning Crash";
    /// <summary>
    /// Reads entry zero of StatusEffectsToDisplay, so that list must not be empty whenever the
    /// description is built.
    /// </summary>
    public override string Description => "Shoot a piercing lightning bolt in target direction dealing " + Damage.ToString() + " damage and applying " + StatusEffectsToDisplay()[0].Name + " to all enemies hit";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage, StatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 8f;
    public override int BaseDamage => 8;

    private const string LIGHTNING_BOLT_PREFAB_REFERENCE = "LightningBolt";

    public const float PROJECTILE_FIRE_POSITION_OFFSET = 4.75f;

    public override float ProjectileSpeed => 0;

    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(LIGHTNING_BOLT_PREFAB_REFERENCE);
        }
    }

    public override float DirectionalRotationOffset => 90;
    public int DamageOverride = -1;
    public bool ApplyShocked = true;

    public override int Damage
    {
        get
        {
            // Only a positive override counts: the default of -1, and also zero, fall through to
            // the base damage.
            if(DamageOverride > 0)
            {
                return DamageOverride;
            }
            return base.Damage;
        }
    }
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> list = new List<StatusEffect>();
        list.Add(new ShockedStatusEffect());
        return list;
    }

    public override Vector2 FirePosition(Direction direction)
    {
        // Example: with the player at (2,3) and a direction vector of (1,0), the bolt spawns at
        // (6.75,3).
        return (Vector2)playerUnit.transform.position + InputManager.DirectionVectors[direction] * PROJECTILE_FIRE_POSITION_OFFSET;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        // The base call can return null, and then no piercing, duration or listener is set.
        if (bullet == null)
        {
            return null;
        }
        bullet.EnableMaxPiercing();
        bullet.MaxDuration = 0.5f;
        bullet.OnUnitDamaged.AddListener(OnUnitHit);
        return bullet;
    }
    protected virtual void OnUnitHit(Attack attack, Unit unit)
    {
        // With ApplyShocked false, only the status effect is skipped for the unit that was
        // damaged.
        if(!ApplyShocked)
        {
            return;
        }
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit != null)
        {
            enemyUnit.TryAddStatusEffect(new ShockedStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
