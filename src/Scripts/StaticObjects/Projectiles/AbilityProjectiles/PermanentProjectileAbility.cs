/*
 * Base for abilities whose projectiles persist. Each fired bullet is tracked until its
 * OnAttackDied event removes it, and use from an external source is allowed only while fewer than
 * MaximumObjectCount are alive.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public abstract class PermanentProjectileAbility : ProjectileAbility
{
    /// <summary>
    /// Holds the bullets that FireProjectile returns. Entries leave only through
    /// OnPermanentProjectileDied.
    /// </summary>
    private List<Attack> currentlyActivePermanents = new List<Attack>();
    public virtual int MaximumObjectCount => 50;
    public override bool CanBeUsedFromExternalSource => currentlyActivePermanents.Count < MaximumObjectCount;
    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }

        currentlyActivePermanents.Add(bullet);

        bullet.OnAttackDied.AddListener(OnPermanentProjectileDied);

        return bullet;
    }
    private void OnPermanentProjectileDied(Attack attack)
    {
        currentlyActivePermanents.Remove(attack);
    }
}
