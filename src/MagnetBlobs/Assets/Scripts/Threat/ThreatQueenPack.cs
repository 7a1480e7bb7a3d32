/*
 * Sets up a legendary wave containing a single Queen boss with enlarged stats. OnEnemySpawned
 * applies health, speed, scale, weight, height, colour and contact damage. If the unit is a Queen,
 * it then sets how close the Queen gets to the player before enraging and how she spawns flies,
 * and finally announces the boss.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ThreatQueenPack : EnemyPack 
{
    #region Public Properties

    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeTalentIcon { get { return "SummonQueen"; } }

    public int BossEnemyHealthOverride { get { return 550; } }
    public float BossEnemyMovementSpeedOverride { get { return 2.0f; } }
    protected bool ScaleSpeedOnHealthRatio { get { return false; } }
    public float BossEnemyScaleOverride { get { return 3.5f; } }
    public float BossMaximumWeight { get { return 4.0f; } }
    public float BossEnemyAdditionalHeightOffset { get { return 0.5f; } }
    public Color BossOverrideColor { get { return new Color(1.0f, 0.56f, 0.4f); } }

    #endregion

    #region Public Methods

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participants = new List<EnemyWaveParticipent>();

        EnemyWaveParticipent boss = new EnemyWaveParticipent()
        {
            EnemyReference =  "Queen",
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

        // The as-cast yields null for any other unit type, which skips the Queen-only settings but
        // keeps the general boss stats.
        Queen queen = enemy as Queen;

        if (queen != null)
        {
            float enrage_move_distance = 0.0f;

            // Alter the distance at which the Queen enrages based on which direction it travels
            if (enemy.CurrentTravelDirection == Direction.North || enemy.CurrentTravelDirection == Direction.South)
            {
                // North or South travel enrages at 4.0; every other direction uses
                // BOSS_DISTANCE_FOR_ENRAGE, which is 4.5. The check reads the unit's current
                // travel direction, not the West set in the participant.
                enrage_move_distance = 4.0f;
            }
            else
            {
                enrage_move_distance = BOSS_DISTANCE_FOR_ENRAGE;
            }

            queen.DistanceFromPlayerForEnrage = enrage_move_distance;
            // Fly spawning allows up to 100 instances, one every 0.5 seconds, with an offset range
            // of 0.5.
            queen.MaxSpawnInstances = 100;
            queen.TimeBetweenFlySpawns = 0.5f;
            queen.FlyOffsetRange = 0.5f;
        }

        // The boss is announced only after all overrides and Queen settings are in place.
        levelManager.OnBossAdded.Invoke(enemy);
    }

    #endregion

    #region Private Properties

    private const float BOSS_DISTANCE_FOR_ENRAGE = 4.5f;
    private const float VERTICAL_BOSS_DISTANCE_FOR_ENRAGE = 4.0f;
    private const float BOSS_MAXIMUM_TIME_BETWEEN_SPAWNS = 0.5f;

    #endregion
}
