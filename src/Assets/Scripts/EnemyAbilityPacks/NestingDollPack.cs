/*
 * Sends one Lorge West at 0.75 speed. When it dies, a smaller and faster Lorge bursts out, and
 * that one's death releases a smallest one. OnFirstLorgeDied attaches OnSecondLorgeDied to the
 * child, and OnSecondLorgeDied attaches nothing, so the chain stops after the third Lorge. The
 * generations go from health ratio -0.25, scale 0.75 and speed 1 to -0.5, 0.5 and 1.25. Every
 * child is launched by CreateLorgeEnemy.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class NestingDollPack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "ScoopUp";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Lorge",
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.West,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.None,
            SoftMovementSpeedOverride = 0.75f
        });
        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Attached to every enemy that this pack spawns through the wave.
        enemy.OnUnitDied.AddListener(OnFirstLorgeDied);
    }
    private void OnFirstLorgeDied(Unit enemy)
    {
        EnemyUnit lorge_enemy = (EnemyUnit)enemy;
        // The child avoids its parent's travel direction and starts from the position where the
        // parent died.
        EnemyUnit child_lorge = CreateLorgeEnemy(enemy.transform.position, lorge_enemy.CurrentTravelDirection);
        child_lorge.SetBonusHealthRatio(-0.25f, true);
        child_lorge.SetScaleMultiplier(0.75f, 0f);
        child_lorge.SoftMovementSpeedOverride = 1f;

        child_lorge.OnUnitDied.AddListener(OnSecondLorgeDied);
    }
    private void OnSecondLorgeDied(Unit enemy)
    {
        EnemyUnit child_lorge = (EnemyUnit)enemy;
        EnemyUnit last_lorge = CreateLorgeEnemy(enemy.transform.position, child_lorge.CurrentTravelDirection);
        last_lorge.SetBonusHealthRatio(-0.5f, true);
        last_lorge.SetScaleMultiplier(0.5f, 0f);
        last_lorge.SoftMovementSpeedOverride = 1.25f;
    }
    /// <summary>
    /// Spawns a Lorge through the spawnpoint for a random direction other than exclude_direction,
    /// moves it to position and launches it in a jump.
    /// </summary>
    private EnemyUnit CreateLorgeEnemy(Vector3 position, Direction exclude_direction)
    {
        EnemyUnit lorge_enemy_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == "Lorge");
        Direction random_direction = InputManager.GetRandomDirection(new List<Direction>{ exclude_direction });
        Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
        EnemyUnit lorge_enemy = levelManager.SpawnEnemyAtSpawnPoint(lorge_enemy_prefab, spawnpoint, EliteTraitType.None);
        lorge_enemy.transform.position = position;
        lorge_enemy.IgnoreCollision = true;
        lorge_enemy.SetParticleStatus(true);
        
        float launch_distance_min = 3.5f;
        float launch_distance_max = 5.5f;

        // The target is the vector opposite the chosen direction, scaled by a random 3.5 to 5.5,
        // and it is passed to DOJump as the destination.
        Vector3 jump_position = (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * UnityEngine.Random.Range(launch_distance_min, launch_distance_max));
        float jump_time = UnityEngine.Random.Range(1f, 2f);
        Tween tween = lorge_enemy.transform.DOJump(jump_position, 1f, 1, jump_time);
        lorge_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
        // On landing, the Lorge records its default position, turns collision back on and stops
        // its particles.
        tween.onComplete += () => 
        {
            lorge_enemy.UpdateDefaultPosition();
            lorge_enemy.IgnoreCollision = false;
            lorge_enemy.SetParticleStatus(false);
        };        

        return lorge_enemy;
    }
}
