/*
 * An enemy that stops near the player to spawn flies. Awake randomizes its enrage distance by
 * lane, and Update enrages the unit inside that distance and calms it outside. While enraged it
 * calls SpawnFlies at most once per TimeBetweenFlySpawns seconds, for up to MaxSpawnInstances
 * calls over its lifetime. It stands still until those calls are used up and then moves at
 * ENRAGED_SPEED.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Queen : EnemyUnit
{
    // Public variables.
    public UnityEvent OnEnraged = new UnityEvent();
    
    public AnimatorOverrideController EnragedAnimatorController;
    public float FlyOffsetRange = 0.2f;
    public float DistanceFromPlayerForEnrage;
    public float TimeBetweenFlySpawns = 1.5f;
    public int MaxSpawnInstances = 6;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Hard;
    public override string LongDescription => string.Format(base.LongDescription, BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE, TimeBetweenFlySpawns, MaxSpawnInstances, ENRAGED_SPEED);
    /// <summary>
    /// Example: when enraged with 3 of 6 spawns done the speed is 0, with all 6 done it is 1.3, and
    /// when calm it is 1.
    /// </summary>
    public override float BaseMovementSpeed => enraged ? (spawnsExecuted < MaxSpawnInstances ? 0f : ENRAGED_SPEED) : 1f;
    /// <summary>
    /// The minimum speed is also zeroed during the spawning phase, so the speed of 0 above holds.
    /// </summary>
    protected override float absoluteMinimumSpeed => enraged && spawnsExecuted < MaxSpawnInstances ? 0f : base.absoluteMinimumSpeed;
    public override int BaseCollisionDamage => 5;
    public override int BaseExperienceValue => 6;
    public override int MaxHealthPoints => 17;
    public override List<Direction> ValidDirections
    {
        get
        {
            List<Direction> valid_directions = new List<Direction>();
            valid_directions.Add(Direction.East);
            valid_directions.Add(Direction.West);
            return valid_directions;
        }
    }

    public override float BobOffset => 0.15f;
    public override float BaseBobSpeed => 0.15f;
    
    // Private variables.
    private const float ENRAGED_SPEED = 1.3f;
    private bool enraged;
    private float lastFlySpawnTime;
    private int spawnsExecuted;
    private const float BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE = 5.5f;
    private const float BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE_NORTH_AND_SOUTH = 4f;
    private const float DISTANCE_FROM_PLAYER_FOR_ENRAGE_VARIANCE = 0.5f;
    protected virtual int spawnsPerExecution => levelManager.HasHerHighness ? 3 : 1;

    protected override void Awake()
    {
        base.Awake();
        // East and West lanes start from the larger base distance of 5.5 and other lanes from 4,
        // each with a small random offset so that queens differ in where they enrage.
        if (CurrentTravelDirection == Direction.East || CurrentTravelDirection == Direction.West)
        {
            DistanceFromPlayerForEnrage = BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE + UnityEngine.Random.Range(-0.25f, NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO);
        }
        else
        {
            DistanceFromPlayerForEnrage = BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE_NORTH_AND_SOUTH + UnityEngine.Random.Range(-0.25f, NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO);
        }
    }

    protected override void Update()
    {
        base.Update();
        // Enrage if necessary.
        float enrage_distance = DistanceFromPlayerForEnrage;
        if (DistanceFromPlayer <= enrage_distance && !enraged)
        {
            Enrage();
        }
        else if (DistanceFromPlayer > enrage_distance && enraged)
        {
            DeEnrage();
        }

        // Spawn flies if enraged.
        if (enraged && !UnableToUseAbilities && !IgnoreCollision && Time.time - lastFlySpawnTime > TimeBetweenFlySpawns && spawnsExecuted < MaxSpawnInstances)
        {
            // With HerHighness each call requests 3 flies, so 6 calls request 18 flies instead of
            // 6.
            SpawnFlies(spawnsPerExecution);
            lastFlySpawnTime = Time.time;
            spawnsExecuted++;
        }
    }

    private void Enrage()
    {
        enraged = true;
        Animator.runtimeAnimatorController = EnragedAnimatorController;
        // Re-applies the current facing after the enraged controller is swapped in.
        SetFacingDirection(currentFaceDirection);
        OnEnraged.Invoke();
    }

    private void DeEnrage()
    {
        // Only the flag is cleared. spawnsExecuted is kept, so re-enraging continues the count
        // instead of restarting it, and Enrage raises OnEnraged again.
        enraged = false;
    }
}
