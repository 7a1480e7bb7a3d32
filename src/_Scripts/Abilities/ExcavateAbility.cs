/*
 * Places a stack of dynamite 3 units from the player in the chosen direction. The dynamite stays
 * put, since its speed is 0, and BaseDamage 0 means it deals no damage itself. A 0.75-second timed
 * event starts a one-second shake. When the shake ends, an explosion is made at the dynamite's
 * position and the dynamite is destroyed, which matches the 1.75-second delay shown in the
 * description.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ExcavateAbility : ProjectileAbility
{
    private const string DYNAMITE_PREFAB_REFERENCE = "Dynamite";

    public const float PROJECTILE_FIRE_POSITION_OFFSET = 3f;
    private const float EXPLOSION_DELAY = 1.75f;
    private const int EXPLOSION_DAMAGE = 250;
    public override string ReferenceName { get { return "Excavate"; } }
    public override string Description { get { return "Place a stack of Dynamite that explodes after " + EXPLOSION_DELAY.ToString() + " seconds dealing " + explosionDamage.ToString() + " damage"; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EXPLOSION_DELAY, explosionDamage);
    }
    public override int BaseCost { get { return 15; } }
    public override float BaseCooldown { get { return 10f; } }
    public override int BaseDamage { get { return 0; } }
    /// <summary>
    /// Explosion damage is 250 times the ability power multiplier, rounded; a multiplier of 1.3
    /// gives 325.
    /// </summary>
    protected int explosionDamage { get { if (runManager == null) { return EXPLOSION_DAMAGE; } return Mathf.RoundToInt((EXPLOSION_DAMAGE) * (runManager.CharacterSheet.AbilityPowerMultiplier)); } }
    public override bool RotateToDirection { get { return false; } }
    public override GameObject ProjectilePrefab { get { return resourcesManager.GetAbilityPrefab(DYNAMITE_PREFAB_REFERENCE); } }
    public override float ProjectileSpeed { get { return 0; } }
    public override Vector2 FirePosition(Direction direction)
    {
        // Example: facing a direction whose vector is (1, 0) with the player at (2, 1) gives (5,
        // 1).
        return (Vector2)playerUnit.transform.position + (InputManager.DirectionVectors[direction] * PROJECTILE_FIRE_POSITION_OFFSET);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null) { return null; }

        bullet.OverridenLayerName = "BridgeLevel";
        bullet.EnableMaxPiercing();
        bullet.CanHitSameTargetMultipleTimes = true;
        bullet.KnockbackDisabled = true;
        // The null check covers the dynamite being destroyed elsewhere during the wait or the
        // shake. Unity's == null is true for destroyed objects, so no explosion is made in that
        // case.
        gameEventsManager.AddTimedEvent(0.75f).OnTimedEventEnded.AddListener((timed_event) => { bullet.transform.DOShakePosition(1f, 0.1f, 20, 90, false).onComplete = () => { if (bullet == null) { return; } ExplosionExecution.CreateExecution(bullet.transform.position, explosionDamage); Object.Destroy(bullet.gameObject); }; });
        return bullet;
    }
}
