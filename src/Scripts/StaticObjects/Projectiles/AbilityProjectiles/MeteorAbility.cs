/*
 * Places a permanent meteor a random 2.5 to 3.5 units ahead of the player. It can hit the same
 * enemy repeatedly and burns each enemy that collides with it. Unless SkipNextDrop is set, the
 * meteor is moved up to a height of 25 and tweened down to its spawn height over one second. Only
 * when that fall completes is its piercing limited to HITS_REQUIRED_FOR_DESTROY.
 * MaximumObjectCount feeds the base class's limit on active meteors.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MeteorAbility : PermanentProjectileAbility
{
    public override string ReferenceName => METEOR_PREFAB_REFERENCE;

    public override string Description => "Call down a Meteor that blocks the lane, deals " + Damage.ToString() + " damage and applies " + StatusEffectsToDisplay()[0].Name + " to any enemies that hit it (Maximum " + MaximumObjectCount.ToString() + " Meteors)";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage, StatusEffectsToDisplay()[0].Name, MaximumObjectCount);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 30f;
    public override int BaseDamage => 15;
    public override bool RotateToDirection => false;
    public override int MaximumObjectCount => 10;
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var list = new List<StatusEffect>();
        list.Add(new BurningStatusEffect());
        return list;
    }

    public bool SkipNextDrop;

    private const int HITS_REQUIRED_FOR_DESTROY = 4;

    private const string METEOR_PREFAB_REFERENCE = "Meteor";

    public const float MINIMUM_PROJECTILE_FIRE_POSITION_OFFSET = 2.5f;
    public const float MAXIMUM_PROJECTILE_FIRE_POSITION_OFFSET = 3.5f;

    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(METEOR_PREFAB_REFERENCE);
        }
    }
    public override float ProjectileSpeed => 0;

    public override Vector2 FirePosition(Direction direction)
    {
        float positionOffset = Random.Range(MINIMUM_PROJECTILE_FIRE_POSITION_OFFSET, MAXIMUM_PROJECTILE_FIRE_POSITION_OFFSET);
        return (Vector2)playerUnit.transform.position + InputManager.DirectionVectors[direction] * positionOffset;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }
        // These settings let the meteor persist: unlimited piercing for now, no removal on range
        // or offscreen, and repeated hits on one target.
        bullet.OverridenLayerName = "GameParticles";
        bullet.EnableMaxPiercing();
        bullet.CanHitSameTargetMultipleTimes = true;
        bullet.DestroyOnRangeReached = false;
        bullet.DestroyWhenOffscreen = false;
        bullet.OnAttackCollided.AddListener(OnUnitHit);
        bullet.KnockbackOverride = 1;

        // SkipNextDrop acts once: it is cleared here, so only the next meteor skips the fall and
        // gets its hit limit at once.
        if(SkipNextDrop)
        {
            SkipNextDrop = false;
            bullet.SetPiercing(HITS_REQUIRED_FOR_DESTROY);
            return bullet;
        }

        var yPosition = bullet.transform.position.y;
        // Lifts the meteor to y 25 and keeps its x. DOMoveY then tweens it back to the original y
        // over one second.
        bullet.transform.position = new Vector3(bullet.transform.position.x, 25);
        var moveSequence = bullet.transform.DOMoveY(yPosition, 1);
        // Until this callback runs, the earlier EnableMaxPiercing leaves the meteor's piercing
        // unlimited, so hits taken during the fall don't count toward the limit.
        moveSequence.onComplete += () => bullet.SetPiercing(HITS_REQUIRED_FOR_DESTROY);

        return bullet;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        // OnAttackCollided can report units that aren't enemies, and those are ignored.
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if(enemyUnit == null)
        {
            return;
        }
        enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
    }
}
