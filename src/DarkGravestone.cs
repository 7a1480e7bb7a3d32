/*
 * A stationary spawner that creates the enemy named by EnemyToSpawn every TimeForSpawns seconds,
 * and kills itself once it is offscreen. Awake starts the timer. Update compares the elapsed time
 * with the interval and starts a warning shake once three quarters of the interval have passed.
 * SpawnEnemy places the new unit on the gravestone and resets both the timer and the shake flag.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class DarkGravestone : EnemyUnit
{
    public const float BASE_TIME_FOR_SPAWN = 6.0f;
    public string EnemyToSpawn = "Fly";
    public float TimeForSpawns = BASE_TIME_FOR_SPAWN;
    private bool shaking;
    public float TIME_FOR_SHAKE_RATIO = 0.75f;
    /// <summary>
    /// Time.time of the last spawn, or of Awake before the first spawn.
    /// </summary>
    private float previousSpawnTime;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.None;
    public override float BaseMovementSpeed => 0;
    protected override float absoluteMinimumSpeed => 0;
    public override int BaseCollisionDamage => 0;

    public override int BaseExperienceValue => 5;
    public override int MaxHealthPoints => 25;
    public override string ReferenceName => "Gravestone";
    public override float BuffScale => CHROMATIC_ELITE_TRAIT_SPEED_RATIO;
    public override float BaseBobSpeed => 0;
    public override bool UseTrueKnockback => false;
    public override bool DealsDamageToHelpers => false;

    protected override void Awake()
    {
        base.Awake();
        this.previousSpawnTime = Time.time;
        this.CanStickToAttack = false;
    }

    protected override void Update()
    {
        base.Update();

        if (!this.Dead)
        {
            if (this.IsOffScreen)
            {
                // Going offscreen counts as a self-inflicted death, and the return skips spawning
                // this frame.
                this.Die(true);
                return;
            }
        }

        float time_since_spawn = Time.time - this.previousSpawnTime;
        if (time_since_spawn >= TimeForSpawns)
        {
            SpawnEnemy();
        }

        // With the default 6 s interval and 0.75 ratio, the shake starts at 4.5 s and lasts the
        // remaining 1.5 s, ending about when the spawn happens. SpawnEnemy clears the flag, so the
        // shake triggers once per cycle.
        if (!this.shaking && time_since_spawn >= TimeForSpawns * this.TIME_FOR_SHAKE_RATIO)
        {
            this.transform.DOShakePosition(this.TimeForSpawns - time_since_spawn, strength: 0.1f, vibrato: 20, randomness: 90, snapping: false, fadeOut: true);
            this.shaking = true;
        }
    }

    private void SpawnEnemy()
    {
        // Prefabs are matched by ReferenceName, and the first match wins.
        var enemy_prefab = this.levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyToSpawn);

        var enemy = this.SpawnUnit(enemy_prefab);

        enemy.transform.position = this.transform.position;
        this.shaking = false;
        this.previousSpawnTime = Time.time;
    }
}
