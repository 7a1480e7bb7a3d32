/*
 * Base for directional abilities that fire one projectile per use. OnUsed records the direction
 * and calls FireProjectile. FireProjectile builds a FireProjectileExecution from the virtual
 * properties, fires it, marks the bullet with this ability as its source and keeps it as
 * MostRecentBullet. Subclasses change behaviour by overriding the properties, CreateExecution or
 * FireProjectile. The overrides shown call the base first and return null when it does.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public abstract class ProjectileAbility : DirectionalAbility
{
    public Direction MostRecentlyUsedDirection;

    public Bullet MostRecentBullet;
    /// <summary>
    /// Cast time is the shared EXPANDING_CAST_PROBABILITY constant.
    /// </summary>
    public override float CastTime { get { return EXPANDING_CAST_PROBABILITY; } }
    
    public virtual float ProjectileRange { get { return 10f; } }
    public virtual float ProjectileSpeed { get { return 5f; } }
    public virtual float ProjectileBobSpeed { get { return 0; } }
    public virtual float ProjectileBobOffset { get { return 0; } }
    public virtual float DirectionalRotationOffset { get { return 0; } }
    public virtual bool RotateToDirection { get { return true; } }

    public abstract GameObject ProjectilePrefab { get; }

    public virtual Vector2 FirePosition(Direction direction)
    {
        return (Vector2)playerUnit.transform.position; //Default
    }

    protected override void OnUsed(Direction direction)
    {
        MostRecentlyUsedDirection = direction;
        FireProjectile(direction);
    }

    protected virtual FireProjectileExecution CreateExecution(Direction direction)
    {
        // All values are read once at fire time, so damage, fire position and prefab reflect the
        // character's state at that moment. Tags are copied into a new list.
        FireProjectileExecution execution = new FireProjectileExecution() {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = ProjectilePrefab,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = RotateToDirection,
            FirePosition = FirePosition(direction),
            Damage = Damage,
            Direction = direction,
            Tags = AbilityTagsToAdd.ToList()
        };

        return execution;
    }

    protected virtual Bullet FireProjectile(Direction direction)
    {
        Bullet b = CreateExecution(direction).FireProjectile();
        // A null result is passed straight back, so overrides must check it before touching the
        // bullet.
        if (b == null) { return null; }

        b.SourceAbility = this;
        this.MostRecentBullet = b;
        return b;
    }
}
