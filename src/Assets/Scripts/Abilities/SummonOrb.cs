/*
 * Throws an orb that catches the first enemy it touches. On contact the orb tags itself as caught,
 * stops dealing damage and knockback, and stops moving. Half a second later it shakes for half a
 * second and then dies. One second after contact, the enemy's reference name and the orb's
 * position go to the GottaSummonAllChallenge, which InitialiseForMission fetches before any throw.
 */
using UnityEngine;
using DG.Tweening;
using static InputManager;

#region

#endregion

public class SummonOrbAbility : ProjectileAbility
{
    #region Strings

    public override float ProjectileRange => 6.5f;

    public override string ReferenceName => "Summon Orb";

    public override string Description => "Throw an Orb to try and catch an enemy and add it to your collection";

    #endregion

    #region Enumerations

    public override int BaseCost => 0;

    public override float BaseCooldown => 1;

    public override float ProjectileSpeed => 7;

    public override bool RotateToDirection => false;

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(ORB_PREFAB_REFERENCE);

    #endregion

    #region Prefab

    private const string ORB_PREFAB_REFERENCE = "SummonOrb";

    #endregion

    public override int BaseDamage => 1000;

    #region GottaSummonAll

    private GottaSummonAllChallenge gottaSummonAllChallenge;

    #endregion

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();

        // The `as` cast yields null whenever the current challenge is of any other type.
        gottaSummonAllChallenge =
            Manager.Get<ChallengeManager>().CurrentChallenge as GottaSummonAllChallenge;
    }

    #region FireProjectile

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;

        // Removes every tag the base class gave the orb, so that only the caught tag can appear on
        // it later.
        bullet.Tags.Clear();

        bullet.OnUnitDamaged.AddListener(OnUnitDamaged);

        bullet.IgnoreDamageInstance = true;
        // Dying must not destroy the orb while the catch sequence still needs it; the shake
        // callback sets this back to true just before calling Die.
        bullet.DestroyOnDie = false;
        
        return bullet;
    }

    #endregion

    #region Catching

    private const string CAUGHT_TAG = "Caught";

    private void OnUnitDamaged(Attack attack, Unit unit)
    {
        // The caught tag makes the catch happen once per orb, because every later contact returns
        // here.
        if (attack.Tags.Contains(CAUGHT_TAG)) return;

        EnemyUnit enemyUnit = unit as EnemyUnit;

        if (enemyUnit == null) return;

        Bullet bullet = attack as Bullet;

        if (bullet == null) return;

        // The name and position are copied now, so the delayed callbacks use the values from the
        // moment of the catch.
        string enemyReference = enemyUnit.ReferenceName;
        Vector3 position = attack.transform.position;

        attack.Tags.Add(CAUGHT_TAG);
        attack.DisableDamage = true;
        attack.DisableDamage = true;
        attack.KnockbackDisabled = true;
        // A movement ratio of 0 holds the orb in place for the rest of the sequence.
        bullet.SetMovementSpeedRatioOverride(0);

        // Timeline after contact: at 0.5 s a 0.5 s shake begins (strength 0.1, vibrato 20); when
        // the shake completes, the orb dies with a 0.5 s death time. The catch is reported at 1 s.
        TimedEvent timedEvent1 = gameEventsManager.AddTimedEvent(.5f);

        timedEvent1.OnTimedEventEnded.AddListener(timedEvent =>
        {
            attack.transform.DOShakePosition(.5f, .1f, 20).onComplete += () => 
            { 
                bullet.DestroyOnDie = true;
                bullet.DeathTime = 0.5f;
                bullet.Die();
            };

        });

        TimedEvent timedEvent2 = gameEventsManager.AddTimedEvent(1f);

        timedEvent2.OnTimedEventEnded.AddListener(timedEvent =>
        {
            // The challenge receives the copied reference and position, not the live enemy.
            gottaSummonAllChallenge.CatchEnemy(enemyReference, position);
        });
    }
}
#endregion
