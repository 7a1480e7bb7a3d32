/*
 * Fires a burst of missiles one at a time into random lanes. Timed events space them out so the
 * burst fills a cast window that grows with the missile count. OnUsed schedules one timed event
 * per missile and sets nextValidCastTime to the end of that window. Cast and
 * CanActivateAbilityManually refuse a new cast until then. Each event's handler picks a random
 * Direction and calls FireProjectile.
 */
using UnityEngine;

public class MagicMissilesAbility : ProjectileAbility
{
    public override string ReferenceName => "Magic Missiles";

    public override string Description => "Fire " + MissilesToFire.ToString() + " Magic Missiles into random lanes each dealing " + Damage.ToString() + " damage\n\n(Ability Damage also increases the number of missiles fired up to " + MAXIMUM_MISSILES_PER_CAST.ToString() + ")";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), MissilesToFire, Damage, MAXIMUM_MISSILES_PER_CAST);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 20f;
    public override int BaseDamage => 1;
    public override float ProjectileSpeed => 6f;

    private const float BASE_CAST_DURATION = 0.5f;
    private const float BONUS_DURATION_PER_MISSILE = 0.05f;
    protected virtual int baseMissilesToFire => 4;
    protected const int MAXIMUM_MISSILES_PER_CAST = 50;
    public virtual int MissilesToFire
    {
        get
        {
            if (runManager == null)
            {
                return baseMissilesToFire;
            }
            // The count scales with ability power, is rounded and is capped at 50. For example, a
            // 1.6 multiplier gives round(4*1.6)=6 missiles.
            return Mathf.Min(MAXIMUM_MISSILES_PER_CAST, Mathf.RoundToInt(baseMissilesToFire * runManager.CharacterSheet.AbilityPowerMultiplier));
        }
    }
    protected virtual string missilePrefabReference => "MagicMissile";
    private float nextValidCastTime;

    public override float ProjectileBobOffset => 0.15f;
    public override float ProjectileBobSpeed => EXPANDING_CAST_PROBABILITY;
    public virtual bool IsOriginalMagicMissiles => true;
    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(missilePrefabReference);
        }
    }
    public override bool CanActivateAbilityManually => base.CanActivateAbilityManually && abilityHasConcluded;

    private bool abilityHasConcluded => Time.time >= nextValidCastTime;

    protected override void Cast()
    {
        if(!abilityHasConcluded)
        {
            return;
        }
        base.Cast();
    }

    protected override void OnUsed(Direction direction)
    {
        // Example: 6 missiles give 0.5+0.05*6=0.8 seconds, so one missile about every 0.133 s,
        // fired at times 0 up to about 0.667.
        var allMissileTime = BASE_CAST_DURATION + BONUS_DURATION_PER_MISSILE * MissilesToFire;
        var missileDelay = allMissileTime / MissilesToFire;
        for (int i = 0; i < MissilesToFire; i++)
        {
            var missileIndex = i * missileDelay;
            gameEventsManager.AddTimedEvent(missileIndex).OnTimedEventEnded.AddListener(OnTimedEventEnded);
        }
        nextValidCastTime = Time.time + allMissileTime;
    }

    private void OnTimedEventEnded(TimedEvent e)
    {
        // Random.Range with int bounds excludes the upper bound, so this picks one of the values 0
        // to 3, cast to Direction.
        var missileDirection = (Direction)Random.Range(0, 4);
        FireProjectile(missileDirection);
    }
}
