/*
 * Fires a missile that, on a critical hit against an enemy, has a 35% chance to fire two more
 * missiles in random directions. The extra missiles go through FireProjectile, so they carry the
 * same OnUnitHit listener and can split again on their own crits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RefractiveMissileAbility : ProjectileAbility
{
    public override string ReferenceName => "Refractive Missile";

    public override string Description => "Fire a Crystal Bolt that deals " + Damage.ToString() + " damage, if a Refractive Missile Critically Strikes you have a " + ADDITIONAL_MISSILE_CHANCE.ToString() + "% chance to fire " + CRIT_ADDITIONAL_MISSILES.ToString() + " more in random directions";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage, ADDITIONAL_MISSILE_CHANCE, CRIT_ADDITIONAL_MISSILES);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 20f;
    public override int BaseDamage => 5;
    public override float ProjectileSpeed => 6f;

    private const float ADDITIONAL_MISSILE_CHANCE = 35f;
    private const int CRIT_ADDITIONAL_MISSILES = 2;
    /// <summary>
    /// 35 divided by 100 gives 0.35, the probability that OnUnitHit compares with Random.value.
    /// </summary>
    private const float CRIT_ADDITIONAL_MISSILE_PROP = ADDITIONAL_MISSILE_CHANCE / 100;
    protected virtual string missilePrefabReference => "RefractiveMissile";

    public override float ProjectileBobOffset => 0.15f;
    public override float ProjectileBobSpeed => EXPANDING_CAST_PROBABILITY;

    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(missilePrefabReference);
        }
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
        if(!(unit is EnemyUnit))
        {
            return;
        }
        // Only hits where the attack's MostRecentCrit is true go on.
        var attackHitSomething = attack.MostRecentCrit;
        if(!attackHitSomething)
        {
            return;
        }
        // A Random.value above 0.35 stops here, so about 35% of qualifying crits split.
        if(UnityEngine.Random.value > CRIT_ADDITIONAL_MISSILE_PROP)
        {
            return;
        }
        // Each chosen direction is collected, and the list is passed to GetRandomDirection on the
        // next pick.
        var firedDirections = new List<Direction>();
        for(int i = 0; i < CRIT_ADDITIONAL_MISSILES; i++)
        {
            var missileDirection = InputManager.GetRandomDirection(firedDirections);
            firedDirections.Add(missileDirection);
            FireProjectile(missileDirection);
        }
    }
}
