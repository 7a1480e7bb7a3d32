/*
 * Spawns a Skelebob boss whose hits spawn Bone Pile minions, at most one per
 * TIME_BETWEEN_ENEMY_SPAWNS. OnEnemySpawned configures the boss, stores it in bossEnemy and
 * subscribes OnDamageTaken to its attack-damage event. Each accepted hit spawns a Bone Pile from a
 * random spawn point other than West, then either makes it elite or recolours it. The minion is
 * placed on the boss and jumps to a random distance from the player, and its shake and
 * Skelebob-spawn timing are tied to the jump duration. OnDamageTaken reads bossEnemy, so it
 * depends on OnEnemySpawned having run first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class ThreatSkelebobPack : EnemyPack 
{
    #region Public Properties

    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeTalentIcon { get { return "SummonSkelebob"; } }
    public string BossEnemyReference { get { return "Skelebob"; } }

    public int BossEnemyHealthOverride { get { return 350; } }
    public float BossEnemyMovementSpeedOverride { get { return 0.35f; } }
    public float BossEnemyScaleOverride { get { return 4.0f; } }
    public float BossMaximumWeight { get { return 2.0f; } }
    public float BossEnemyAdditionalHeightOffset { get { return 1.55f; } }
    public Color BossOverrideColor { get { return new Color(0.35f, 0.35f, 0.35f); } }

    #endregion

    #region Public Methods

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participants = new List<EnemyWaveParticipent>();

        EnemyWaveParticipent boss = new EnemyWaveParticipent()
        {
            EnemyReference = BossEnemyReference,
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

        levelManager.OnBossAdded.Invoke(enemy);
        
        bossEnemy = enemy;

        // Subscribed after bossEnemy is set, because the handler reads the boss's position.
        bossEnemy.OnDamageTakenFromAttack.AddListener(OnDamageTaken);
    }

    #endregion

    #region Events

    /// <summary>
    /// lastEnemySpawnTime starts at 0, so hits in the first 0.5 seconds of play are ignored.
    /// Example: with the last spawn at 10.0, a hit at 10.3 is dropped and a hit at 10.6 spawns a
    /// minion.
    /// </summary>
    protected void OnDamageTaken(Attack attack)
    {
        // Only let Bone Piles spawn every so often
        if (Time.time - lastEnemySpawnTime < TIME_BETWEEN_ENEMY_SPAWNS)
        {
            return;
        }

        lastEnemySpawnTime = Time.time;
        
        EnemyUnit prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BONE_PILE_REFERENCE);
        // West is excluded, which is also the travel direction given to the boss participant.
        List<Direction> directions_to_exclude = new List<Direction> { Direction.West };
        Direction random_direction = InputManager.GetRandomDirection(directions_to_exclude);
        Spawnpoint spawn_point = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
        EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(prefab, spawn_point, EliteTraitType.None);

        // Chance to make a minion elite
        if (UnityEngine.Random.value < 0.5f)
        {
            // Roughly half of the Bone Piles get a random elite trait; the others take the boss's
            // grey of (0.35, 0.35, 0.35).
            bone_pile_enemy.SetToRandomEliteTrait();
        }
        else
        {
            /** 
             *  The Bone Piles don't have a special colour so this gives them a different colour to look out for
             *  so Players aren't confused and think the minions count towards the objective
             */
            bone_pile_enemy.ApplyRecolour(BossOverrideColor);
        }

        // The minion starts on the boss and jumps out from there, with collision off and particles
        // on until it lands.
        bone_pile_enemy.transform.position = bossEnemy.transform.position;
        bone_pile_enemy.IgnoreCollision = true;
        bone_pile_enemy.SetParticleStatus(true);

        float min_distance_from_player = 3.5f;
        // Landing distances run from 3.5 to 5.5 units from the player, along the direction
        // opposite the spawn side.
        float max_distance_from_player = 2.0f + min_distance_from_player;

        Direction opposite = InputManager.GetOppositeDirection(random_direction);
        Vector3 random_offset = InputManager.DirectionVectors[opposite] * UnityEngine.Random.Range(min_distance_from_player, max_distance_from_player);
        Vector3 target_position = runManager.PlayerFlooredPosition + random_offset;
        // The jump duration in seconds, from 1 to 2, also drives the Skull timing below.
        float time_multiplier = UnityEngine.Random.Range(1.0f, 2.0f);

        // Have minions shake and waddle faster the closer they get to the player
        Skull skull = (Skull)bone_pile_enemy;
        // The cast above throws if the Bone Pile prefab is not a Skull. TimeForSpawnSkelebob is
        // always half a second more than the jump duration; for example, a duration of 1.5 gives
        // 2.0.
        skull.TIME_FOR_SHAKE_RATIO = time_multiplier;
        skull.TimeForSpawnSkelebob = time_multiplier + 0.5f;

        Tween tween = bone_pile_enemy.transform.DOJump(target_position, 1.0f, 1, time_multiplier);
        bone_pile_enemy.transform.DORotate(new Vector3(0.0f, 0.0f, 360.0f * 2.0f), 1.0f, RotateMode.FastBeyond360);

        // On landing, the resting position is taken from the landing point before collision is
        // re-enabled.
        tween.onComplete += () =>
        {
            bone_pile_enemy.UpdateDefaultPosition();
            bone_pile_enemy.IgnoreCollision = false;
            bone_pile_enemy.SetParticleStatus(false);
        };
    }

    #endregion

    #region Private Properties

    private const string BONE_PILE_REFERENCE = "Bone Pile";
    private const float ELITE_PROBABILITY = 0.5f;

    private EnemyUnit bossEnemy = null;
    private float lastEnemySpawnTime = 0.0f;
    private const float TIME_BETWEEN_ENEMY_SPAWNS = 0.5f;

    #endregion
}
