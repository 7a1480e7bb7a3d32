/*
 * Sets up a legendary wave with a single Tronk boss. The participant list names one Tronk
 * travelling West, and OnEnemySpawned gives it 700 health, speed 0.4, scale 2.5, weight 3, contact
 * damage 40 and a brown tint of (0.72, 0.5, 0.39). It then announces the unit as a boss.
 * RequiresAdditionalPacks returns true.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ThreatTronkPack : EnemyPack 
{
    #region Public Properties

    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeEnemyReference { get { return "Tronk"; } }
    public string BossEnemyReference { get { return "Tronk"; } }
    public int MasteryCompletionRequirement { get { return 25; } }

    public int BossEnemyHealthOverride { get { return 700; } }
    public float BossEnemyMovementSpeedOverride { get { return 0.4f; } }
    protected bool ScaleSpeedOnHealthRatio { get { return true; } }
    public float BossEnemyScaleOverride { get { return 2.5f; } }
    public float BossMaximumWeight { get { return 3.0f; } }
    public float BossEnemyAdditionalHeightOffset { get { return 0.75f; } }
    public Color BossOverrideColor { get { return new Color(0.72f, 0.5f, 0.39f); } }

    protected override bool RequiresAdditionalPacks { get { return true; } }

    #endregion

    #region Public Methods

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participants = new List<EnemyWaveParticipent>();

        EnemyWaveParticipent tronk = new EnemyWaveParticipent()
        {
            EnemyReference = "Tronk",
            SpawnTimeOffset = 0.0f,
            TravelDirection = Direction.West,
            HeightOffset = 0.0f,
            EliteTrait = EliteTraitType.None
        };

        participants.Add(tronk);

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
        // RefreshStats comes after every override, so they are all applied in one pass.
        enemy.RefreshStats();

        Blob blob = enemy as Blob;

        // Prevents Sproutish Minions from spawning
        if (blob != null)
        {
            blob.BlobsToSpawnOverride = 0;
        }

        // The boss is announced after configuration, so any listener reading its stats sees the
        // overridden values.
        levelManager.OnBossAdded.Invoke(enemy);
    }

    #endregion
}
