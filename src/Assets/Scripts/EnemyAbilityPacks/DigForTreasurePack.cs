/*
 * Builds a wave of burrowing diggers that spawn one after another, and each time one of them
 * unburrows it throws a few smaller enemies out of the ground. GenerateWaveParticipents lists the
 * diggers. OnEnemySpawned hooks every spawned Gulf to OnTattyUnburrowed. That handler spawns the
 * dug-up enemies at the digger's position and animates them with a DOTween jump. The counts, enemy
 * references and burrow distance are virtual, so a subclass can change them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class DigForTreasurePack : EnemyPack
{
    /// <summary>
    /// Gap in seconds between diggers. With three diggers the offsets come out as 0, 1.5 and 3.
    /// </summary>
    const float TIME_BETWEEN_SPAWNS = 1.5f;
    /// <summary>
    /// Placeholders are filled in order: {0} is the digger count, {1} the digger prefab's name and
    /// {2} the dug-up prefab's name. Both lookups must find a prefab, because Name is read straight
    /// from the result.
    /// </summary>
    public override string Description =>
        string.Format(base.Description, tattysToSpawn,
            GetEnemyToDig().Name,
            GetEnemyToDigUp().Name);
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "Deposit";

    protected virtual int tattysToSpawn => 3;
    protected virtual int enemiesToSpawn => 2;
    /// <summary>
    /// Matches on ReferenceName in the resources data and returns null when no prefab has that
    /// name.
    /// </summary>
    protected EnemyUnit GetEnemyToDigUp()
    {
        return resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemyToDigUp);
    }
    protected EnemyUnit GetEnemyToDig()
    {
        return resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemyToDig);
    }
    protected virtual string enemyToDigUp => "Lil' Blob";
    protected virtual string enemyToDig => "Tatty";

    protected virtual float burrownDistanceOverride => 6f;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        Direction direction_to_avoid = Direction.None;
        // Passing in the previous pick keeps two consecutive diggers from sharing a direction. The
        // first pass excludes only Direction.None.
        for(int i = 0; i < tattysToSpawn; i++)
        {
            Direction random_direction = InputManager.GetRandomDirection(new List<Direction>{ direction_to_avoid });
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = enemyToDig,
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = random_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None,
            });
            direction_to_avoid = random_direction;
        }

        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Only Gulf units get the burrow override and the unburrow listener. Any other unit gets
        // just the base handling.
        Gulf gulf = enemy as Gulf;
        if(gulf == null)
        {
            return;
        }
        gulf.MaximumDistanceFromPlayerForBurrowOverride = burrownDistanceOverride;
        gulf.OnUnburrowed.AddListener(OnTattyUnburrowed);
    }
    void OnTattyUnburrowed(Unit unit)
    {
        // The unit is cast directly, so the event must carry an EnemyUnit.
        EnemyUnit tatty = (EnemyUnit)unit;
        for(int i = 0; i < enemiesToSpawn; i++)
        {
            EnemyUnit enemy_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemyToDigUp);
            Direction target_direction = tatty.CurrentTravelDirection;
            // The spawnpoint that faces the digger's travel direction is used only to create the
            // unit. Its position is overwritten on the next line with the digger's.
            Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == target_direction);
            EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(enemy_prefab, spawnpoint, EliteTraitType.None);
            bone_pile_enemy.transform.position = tatty.transform.position;
            // Collision is turned off and particles on while the unit is in the air. The tween's
            // completion turns both back and records the landing spot as the unit's default
            // position.
            bone_pile_enemy.IgnoreCollision = true;
            bone_pile_enemy.SetParticleStatus(true);
            
            float launch_distance_min = 0.5f;
            float launch_distance_max = 3.5f;

            // The landing point lies opposite the digger's travel direction, at the direction
            // vector scaled by a random 0.5 to 3.5. For a digger heading East with a roll of 2,
            // the unit lands at the digger's position plus twice the West vector.
            Vector3 jump_position = bone_pile_enemy.transform.position + (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(target_direction)] * UnityEngine.Random.Range(launch_distance_min, launch_distance_max));
            float jump_time = UnityEngine.Random.Range(1f, 2f);
            Tween tween = bone_pile_enemy.transform.DOJump(jump_position, 1f, 1, jump_time);
            // Two full turns over one second, which runs separately from the jump's 1 to 2 second
            // duration.
            bone_pile_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
            tween.onComplete += () => 
            {
                bone_pile_enemy.UpdateDefaultPosition();
                bone_pile_enemy.IgnoreCollision = false;
                bone_pile_enemy.SetParticleStatus(false);
            };
        }
    }
}
