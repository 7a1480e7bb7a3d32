/*
 * Places a stationary barrier three units from the player in the chosen direction. The barrier
 * pierces without limit, can hit the same enemy again and again, and knocks back each enemy it
 * damages. It lasts for BARRIER_DURATION seconds. A timed event shakes it during its last second
 * so the player can see it is about to expire.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class BarrierAbility : ProjectileAbility
{
    ////PRIVATE VARIABLES

    private const string BARRIER_PREFAB_REFERENCE = "MagicalBarrier";

    /// <summary>
    /// Distance in world units from the player's position to where the barrier spawns, along the
    /// cast direction.
    /// </summary>
    public const float PROJECTILE_FIRE_POSITION_OFFSET = 3f;
    public const float BARRIER_DURATION = 15f;

    /// <summary>
    /// The prefab is looked up by name each time this property is read.
    /// </summary>
    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(BARRIER_PREFAB_REFERENCE);
    public override string ReferenceName => "Barricade";
    public override string Description => "Place a barricade for " + BARRIER_DURATION.ToString() + " seconds that deals " + Damage.ToString() + " damage and knocks back all enemies that hit it";

    /// <summary>
    /// The localized template receives the duration as {0} and the current Damage as {1}, so the
    /// argument order must match the template.
    /// </summary>
    protected override string GetLocalizedDescription()
    {
        return string.Format(
            base.GetLocalizedDescription(),
            BARRIER_DURATION,
            Damage
        );
    }

    public override int BaseCost => 0;
    public override float BaseCooldown => 10;
    public override int BaseDamage => 1;
    public override int BaseMaxCharges => 1;
    /// <summary>
    /// A speed of 0 keeps the barrier where it spawns.
    /// </summary>
    public override float ProjectileSpeed => 0;
    public override float DirectionalRotationOffset => 90;

    public override Vector2 FirePosition(Direction direction)
    {
        return (Vector2)playerUnit.transform.position + InputManager.DirectionVectors[direction] * PROJECTILE_FIRE_POSITION_OFFSET;
    }

    /// <summary>
    /// Returns null when the base class produces no bullet, and no barrier settings or timers are
    /// attached in that case.
    /// </summary>
    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet barrier = base.FireProjectile(direction);
        if (barrier == null) { return null; }

        // With unlimited piercing and repeated hits allowed, one barrier keeps damaging every
        // enemy that touches it for its whole lifetime rather than disappearing on first contact.
        barrier.EnableMaxPiercing();
        barrier.CanHitSameTargetMultipleTimes = true;
        barrier.MaxDuration = BARRIER_DURATION;
        barrier.OnUnitDamaged.AddListener(OnUnitHit);

        // The timer fires one second before MaxDuration, at 15 - 1 = 14 seconds, so the one-second
        // shake fills the barrier's final second.
        gameEventsManager.AddTimedEvent(BarrierAbility.BARRIER_DURATION - 1f).OnTimedEventEnded.AddListener(_ =>
        {
	        barrier.transform.DOShakePosition(duration: 1f, strength: 0.1f, vibrato: 20, randomness: 90, snapping: false, fadeOut: true);
        });
        
        return barrier;
    }

    /// <summary>
    /// Subscribed to the barrier's OnUnitDamaged, so it runs once per damaging hit. Each hit on an
    /// enemy applies a knockback of strength 1.
    /// </summary>
    public void OnUnitHit(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit)
        {
            ((EnemyUnit)unit).Knockback(1f, null);
        }
        else
        {
            Debug.LogError("Trying to knock back a non-enemy?");
        }
    }
}
