/*
 * Spawns a single large Omegoo boss and, through a level-wide kill listener, splits each boss that
 * dies into two smaller bosses that jump out toward the player. OnEnemySpawned configures the
 * first boss and records it both as bossEnemy and in currentBossEnemies. When a unit dies,
 * OnEnemyKilled checks that it is in that list and then calls CreateEnemyFromBoss twice with the
 * next stage: Omegoo, then Mega Blob, then Lil' Blob. Each child is also added to
 * currentBossEnemies, so it can split in turn, and the directions of the tracked bosses decide
 * which spawn directions are avoided.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class ThreatOmegooPack : EnemyPack 
{
    #region Public Properties

    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeTalentIcon { get { return "SummonOmegoo"; } }

    public int BossEnemyHealthOverride { get { return 250; } }
    public float BossEnemyMovementSpeedOverride { get { return 0.6f; } }
    protected bool ScaleSpeedOnHealthRatio { get { return false; } }
    public float BossEnemyScaleOverride { get { return 2.5f; } }
    public float BossMaximumWeight { get { return 4.0f; } }
    public float BossEnemyAdditionalHeightOffset { get { return 0.75f; } }
    /// <summary>
    /// Adding pure green (0,1,0,1) to black (0,0,0,1) and halving gives (0,0.5,0,1), a darker green
    /// at full alpha. Split children reuse this colour.
    /// </summary>
    public Color BossOverrideColor { get { return (Color.green + Color.black) / 2.0f; } }

    #endregion

    #region Public Methods

    public override void CreateWave()
    {
        base.CreateWave();

        // Make sure boss enemies split on death
        levelManager.OnEnemyKilled.RemoveListener(OnEnemyKilled);
        // Paired with the RemoveListener above, this keeps a single registration when CreateWave
        // runs more than once, so one death does not trigger several splits.
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
    }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participants = new List<EnemyWaveParticipent>();

        EnemyWaveParticipent boss = new EnemyWaveParticipent()
        {
            EnemyReference = BOSS_ENEMY_REFERENCE,
            SpawnTimeOffset = 0.0f,
            TravelDirection = Direction.West,
            HeightOffset = 0.0f,
            EliteTrait = EliteTraitType.None
        };

        participants.Add(boss);

        return participants;
    }

    #endregion

    #region Overridden Methods

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // CreateEnemyFromBoss later reads MaxHealthPointsOverride and SoftMovementSpeedOverride
        // from this unit to derive its children's values. RefreshStats applies all of these
        // overrides together.
        enemy.MaxHealthPointsOverride = BossEnemyHealthOverride;
        enemy.SoftMovementSpeedOverride = BossEnemyMovementSpeedOverride;
        enemy.ScaleOverride = BossEnemyScaleOverride;
        enemy.WeightOverride = BossMaximumWeight;
        enemy.AdditionalHeightOffset = BossEnemyAdditionalHeightOffset;
        enemy.IsBoss = true;
        enemy.ApplyRecolour(BossOverrideColor);
        enemy.CollisionDamageOverride = 40;
        enemy.RefreshStats();

        Blob blob = enemy as Blob;

        // Prevents Sproutish Minions from spawning
        if (blob != null)
        {
            blob.BlobsToSpawnOverride = 0;
        }

        // Tracking the boss here is what lets OnEnemyKilled accept its death; units missing from
        // currentBossEnemies are ignored.
        MarkEnemyAsBoss(enemy);
        
        levelManager.OnBossAdded.Invoke(enemy);

        bossEnemy = enemy;
    }

    #endregion

    #region Private Methods

    private void OnEnemyKilled(Unit enemy)
    {
        // Kills of units that are not EnemyUnit, deaths the unit inflicted on itself, and enemies
        // this pack never tracked all return without spawning anything.
        EnemyUnit enemy_unit = enemy as EnemyUnit;

        if (enemy_unit == null)
        {
            return;
        }

        if (enemy_unit.DeathWasSelfInflicted)
        {
            return;
        }

        if (!currentBossEnemies.Contains(enemy_unit))
        {
            return;
        }

        // The list starts with the dying unit's travel direction, and each child's chosen
        // direction is appended after it. As a result, the second child avoids the first child's
        // direction whenever this list is the one CreateEnemyFromBoss uses.
        List<Direction> excluded_directions = new List<Direction> { enemy_unit.CurrentTravelDirection };

        // If a boss enemy died which wasn't a child
        if (enemy == bossEnemy)
        {
            for (int i = 0; i < ENEMIES_PER_SPLIT; ++i)
            {
                // Children of the original boss are Omegoo with contact damage 20. This test comes
                // before the type tests, so the original boss takes this branch.
                CreateEnemyFromBoss(enemy_unit, excluded_directions, BOSS_ENEMY_REFERENCE, out Direction dir, 20);

                excluded_directions.Add(dir);
            }
        }
        // If a split Omegoo died
        else if (enemy is Omegoo)
        {
            for (int i = 0; i < ENEMIES_PER_SPLIT; ++i)
            {
                // Second stage: a split Omegoo yields two Mega Blobs with contact damage 10.
                CreateEnemyFromBoss(enemy_unit, excluded_directions, MEGA_BLOB_REFERENCE, out Direction dir, 10);

                excluded_directions.Add(dir);
            }
        }
        // If a Mega Blob died
        else if (enemy is Blob)
        {
            for (int i = 0; i < ENEMIES_PER_SPLIT; ++i)
            {
                // Third stage: a Blob yields two Lil' Blobs with contact damage 5.
                CreateEnemyFromBoss(enemy_unit, excluded_directions, LIL_BLOB_REFERENCE, out Direction dir, 5);

                excluded_directions.Add(dir);
            }
        }
    }

    /// <summary>
    /// Gathers the distinct travel directions of the tracked bosses, skipping entries that compare
    /// equal to null, which includes destroyed Unity objects. It returns null when four distinct
    /// directions are found, which makes CreateEnemyFromBoss fall back to its caller's list.
    /// Otherwise this list replaces the caller's list, even when it is empty. Example: bosses
    /// travelling West, West and North give {West, North}.
    /// </summary>
    private List<Direction> GetDirectionsToExcludeFromExistingBosses()
    {
        List<Direction> existing_boss_directions = new List<Direction>();

        for (int i = 0; i < currentBossEnemies.Count; ++i)
        {
            EnemyUnit boss_enemy = currentBossEnemies[i];

            if (boss_enemy == null)
            {
                continue;
            }

            Direction boss_direction = boss_enemy.CurrentTravelDirection;

            if (!existing_boss_directions.Contains(boss_direction))
            {
                existing_boss_directions.Add(boss_direction);
            }
        }

        if (existing_boss_directions.Count == 4)
        {
            return null;
        }

        return existing_boss_directions;
    }

    /// <summary>
    /// Spawns the child through the level manager at a spawn point facing a random allowed
    /// direction, then moves it onto the source's position and jumps it toward the player.
    /// Collision stays off and particles stay on until the jump tween completes. chosen_direction
    /// reports the direction picked, so the caller can exclude it next time.
    /// </summary>
    private EnemyUnit CreateEnemyFromBoss(EnemyUnit source, List<Direction> excluded_directions, string reference, out Direction chosen_direction, int damage_override)
    {
        // FirstOrDefault yields null when no prefab has this reference name.
        EnemyUnit prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == reference);
        List<Direction> directions_to_exclude = GetDirectionsToExcludeFromExistingBosses();

        if (directions_to_exclude != null)
        {
            excluded_directions = directions_to_exclude;
        }

        Direction random_direction = InputManager.GetRandomDirection(excluded_directions);

        chosen_direction = random_direction;

        Spawnpoint spawn_point = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
        EnemyUnit boss_enemy = levelManager.SpawnEnemyAtSpawnPoint(prefab, spawn_point, EliteTraitType.None);

        boss_enemy.ApplyRecolour(BossOverrideColor);
        boss_enemy.CollisionDamageOverride = damage_override;
        boss_enemy.transform.position = source.transform.position;
        boss_enemy.IgnoreCollision = true;
        boss_enemy.SetParticleStatus(true);

        // Both bounds are 5.5, and Random.Range with equal bounds returns that value, so every
        // child lands exactly 5.5 units from the player.
        float min_distance_from_player = 5.5f;
        float max_distance_from_player = 5.5f;

        Direction opposite = InputManager.GetOppositeDirection(chosen_direction);
        // The landing point lies along the direction opposite the chosen spawn direction, measured
        // from the player's floored position.
        Vector3 random_offset = InputManager.DirectionVectors[opposite] * UnityEngine.Random.Range(min_distance_from_player, max_distance_from_player);
        Vector3 target_position = runManager.PlayerFlooredPosition + random_offset;
        // Despite its name, this value is the jump duration in seconds, between 1 and 2.
        float time_multiplier = UnityEngine.Random.Range(1.0f, 2.0f);

        // One jump of height 1.0, whose tween is handed to SetMovementOverride. The separate spin
        // of two full turns always takes 1 second.
        Tween tween = boss_enemy.transform.DOJump(target_position, 1.0f, 1, time_multiplier);
        boss_enemy.transform.DORotate(new Vector3(0.0f, 0.0f, 360.0f * 2.0f), 1.0f, RotateMode.FastBeyond360);
        boss_enemy.SetMovementOverride(tween);
        // Each child is 1.5 times the scale it had after spawning, as returned by GetScale.
        boss_enemy.ScaleOverride = boss_enemy.GetScale() * 1.5f;
        // The parent's override is halved with integer division: 250 gives 125, then 62, then 31.
        boss_enemy.MaxHealthPointsOverride = source.MaxHealthPointsOverride / 2;
        // Speed compounds by 1.35 per stage: 0.6 becomes 0.81, then about 1.09, then about 1.48.
        boss_enemy.SoftMovementSpeedOverride = source.SoftMovementSpeedOverride * 1.35f;
        boss_enemy.IsBoss = true;
        boss_enemy.IsSplitBoss = true;
        MarkEnemyAsBoss(boss_enemy);
        levelManager.OnBossAdded.Invoke(boss_enemy);
        // RefreshStats runs after all the overrides, so the new health, speed and scale take
        // effect together.
        boss_enemy.RefreshStats();

        // Once the child has landed, collision returns, the resting position is re-read from where
        // the jump ended, and the spawn particles stop.
        tween.onComplete += () =>
        {
            boss_enemy.IgnoreCollision = false;
            boss_enemy.UpdateDefaultPosition();
            boss_enemy.SetParticleStatus(false);
        };

        Blob blob = boss_enemy as Blob;

        // Prevents Sproutish Minions from spawning
        if (blob != null)
        {
            blob.BlobsToSpawnOverride = 0;
        }

        return boss_enemy;
    }

    private void MarkEnemyAsBoss(EnemyUnit boss)
    {
        currentBossEnemies.Add(boss);
    }

    #endregion

    #region Private Properties

    private const string MEGA_BLOB_REFERENCE = "Mega Blob";
    private const string LIL_BLOB_REFERENCE = "Lil' Blob";
    private const string BOSS_ENEMY_REFERENCE = "Omegoo";

    private EnemyUnit bossEnemy = null;
    /// <summary>
    /// Holds the original boss and every split child. Entries are only added in this class, which
    /// is why the direction scan skips null ones.
    /// </summary>
    private List<EnemyUnit> currentBossEnemies = new List<EnemyUnit>(); 
    private const int ENEMIES_PER_SPLIT = 2;

    #endregion
}
