/*
 * Rolls a barrel whose own Damage is zero. When it damages an enemy, an explosion is created at
 * that enemy's position, dealing damage scaled by ability power, and every enemy the explosion
 * hits is wounded. The chain runs like this: FireProjectile subscribes OnUnitHit to the barrel,
 * and OnUnitHit calls ExplosionExecution.CreateExecution with OnUnitHitByExplosionNova as the
 * per-unit callback.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class PowderKegAbility : ProjectileAbility
{
    public override string ReferenceName => "Powder Keg";
    /// <summary>
    /// The text shows explosionDamage, because the barrel's Damage is fixed at zero.
    /// </summary>
    public override string Description => "Roll a barrel of powder that explodes dealing " + explosionDamage.ToString() + " damage and applying " + GetStatusEffectsToDisplay()[0].Name;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), explosionDamage, GetStatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 5;
    public override float BaseCooldown => 8f;
    public override float ProjectileSpeed => 5;
    public override int Damage => 0;
    private int explosionDamage
    {
        get
        {
            if(runManager == null)
            {
                return BASE_EXPLOSION_DAMAGE;
            }
            // Example: a base of 6 at a 1.5 ability multiplier rounds to 9.
            return Mathf.RoundToInt(BASE_EXPLOSION_DAMAGE * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }

    private const int BASE_EXPLOSION_DAMAGE = 6;
    private const float EXPLOSION_SIZE = 1.2f;
    private const string RAYBEAM_PREFAB_REFERENCE = "PowderKeg";
    private const string EXPLOSION_PREFAB_REFERENCE = "Explosion";

    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(RAYBEAM_PREFAB_REFERENCE);
        }
    }

    public GameObject ExplosionPrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE);
        }
    }


    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var list = new List<StatusEffect>();
        list.Add(new WoundedStatusEffect());
        return list;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }
        bullet.OnUnitDamaged.AddListener(OnUnitHit);
        return bullet;
    }
    public void OnUnitHit(Attack attack, Unit unit)
    {
        // Only enemy units set off an explosion.
        if(!(unit is EnemyUnit))
        {
            return;
        }
        // The explosion is centred on the unit that was hit rather than on the barrel, with size
        // 1.2.
        ExplosionExecution.CreateExecution(unit.transform.position, explosionDamage, EXPLOSION_SIZE, EXPANDING_CAST_PROBABILITY, OnUnitHitByExplosionNova);
    }

    private void OnUnitHitByExplosionNova(Attack attack, Unit unit)
    {
        // The explosion callback can receive units that aren't enemies. Those are logged as errors
        // and get no status.
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit != null)
        {
            enemyUnit.TryAddStatusEffect(new WoundedStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
