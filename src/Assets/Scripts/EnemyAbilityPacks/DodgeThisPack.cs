/*
 * Spawns one slowed big blob heading West. When it dies, two small blobs are launched from its
 * body in place of its own split. OnEnemySpawned turns the Blob's own spawning off and listens for
 * its death. OnMegaBlobDied calls CreateEnemy twice and grows an exclusion list, so the parent's
 * direction and the first child's direction are not reused. CreateEnemy spawns each child through
 * a spawnpoint, moves it to the death position and animates a jump.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DodgeThisPack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "Osmosis";

    protected virtual string baseEnemy => "Mega Blob";
    protected virtual string spawnEnemy => "Lil' Blob";
    /// <summary>
    /// Virtual tuning copied straight into the single participant. The speed is 0.75 and the bonus
    /// health ratio is 0.
    /// </summary>
    protected virtual float SoftMovementSpeedOverride => 0.75f;
    protected virtual float BonusHealthRatio => 0f;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        Direction current_direction = Direction.West;
        
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = baseEnemy,
            SpawnTimeOffset = 0f,
            TravelDirection = current_direction,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.None,
            SoftMovementSpeedOverride = SoftMovementSpeedOverride,
            BonusHealthRatio = BonusHealthRatio
        });

        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        Blob blob = enemy as Blob;
        if(blob == null)
        {
            return;
        }
        // Zero stops the blob from spawning children of its own, so only the two launched below
        // appear.
        blob.BlobsToSpawnOverride = 0;

        enemy.OnUnitDied.AddListener(OnMegaBlobDied);
    }
    private void OnMegaBlobDied(Unit enemy)
    {
        EnemyUnit ex_enemy = enemy as EnemyUnit;
        if(ex_enemy == null)
        {
            return;
        }
        // The list starts with the parent's direction and each child adds its own. For a parent
        // heading West, the first child avoids West, and the second avoids West and whatever the
        // first child picked.
        List<Direction> exclude_directions = new List<Direction>{ ex_enemy.CurrentTravelDirection };

        for(int i = 0; i < 2; i++)
        {
            EnemyUnit created_enemy = CreateEnemy(spawnEnemy, enemy.transform.position, exclude_directions);
            exclude_directions.Add(created_enemy.CurrentTravelDirection);
        }

    }
    /// <summary>
    /// Returns the spawned unit so that the caller can read the direction that was chosen for it.
    /// </summary>
    private EnemyUnit CreateEnemy(string enemy_reference, Vector3 position, List<Direction> exclude_directions)
    {
        EnemyUnit created_enemy_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemy_reference);
        Direction random_direction = InputManager.GetRandomDirection(exclude_directions);
        Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
        EnemyUnit lorge_enemy = levelManager.SpawnEnemyAtSpawnPoint(created_enemy_prefab, spawnpoint, EliteTraitType.None);
        lorge_enemy.transform.position = position;
        lorge_enemy.IgnoreCollision = true;
        lorge_enemy.SetParticleStatus(true);
        
        float launch_distance_min = 3.5f;
        float launch_distance_max = 5.5f;

        // The jump target is the vector opposite the chosen direction, scaled by a random 3.5 to
        // 5.5, and it is passed to DOJump as the destination.
        Vector3 jump_position = (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * UnityEngine.Random.Range(launch_distance_min, launch_distance_max));
        float jump_time = UnityEngine.Random.Range(1f, 2f);
        Tween tween = lorge_enemy.transform.DOJump(jump_position, 1f, 1, jump_time);
        lorge_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
        // On landing, the unit records its default position, turns collision back on and stops its
        // particles.
        tween.onComplete += () => 
        {
            lorge_enemy.UpdateDefaultPosition();
            lorge_enemy.IgnoreCollision = false;
            lorge_enemy.SetParticleStatus(false);
        };
        return lorge_enemy;
    }
}
