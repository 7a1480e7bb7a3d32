/*
 * Sets up a legendary wave of one Smushroom boss that keeps its hologram effect on and has a very
 * long enrage limit. EnemyPackCanAppearAtIndex restricts the positions where the pack may appear.
 * OnEnemySpawned applies the boss overrides and then announces the boss to the level manager.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ThreatSmushroomPack : EnemyPack 
{
    #region Public Properties

    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeEnemyReference { get { return "Smushroom"; } }

    public int BossEnemyHealthOverride { get { return 650; } }
    public float BossEnemyMovementSpeedOverride { get { return -1.0f; } }
    protected bool ScaleSpeedOnHealthRatio { get { return false; } }
    public float BossEnemyScaleOverride { get { return 3.5f; } }
    public float BossMaximumWeight { get { return 3.0f; } }
    public float BossEnemyAdditionalHeightOffset { get { return 1.25f; } }
    public Color BossOverrideColor { get { return Color.white; } }

    #endregion

    #region Public Methods

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participants = new List<EnemyWaveParticipent>();

        EnemyWaveParticipent boss = new EnemyWaveParticipent()
        {
            EnemyReference = "Smushroom",
            SpawnTimeOffset = 0.0f,
            TravelDirection = Direction.West,
            HeightOffset = 0.0f,
            EliteTrait = EliteTraitType.None
        };

        participants.Add(boss);

        return participants;
    }

    public override bool EnemyPackCanAppearAtIndex(int index)
    {
        // Accepts index 0 or 1; index 2 and above return false.
        return index <= 1;
    }

    #endregion

    #region Overridden Methods

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Does not die after a short while
        enemy.SetHologramEffectEnabledState(true);
        ((Squisher)enemy).MaxEnrageTime = 1000.0f;

        // The direct Squisher cast above throws InvalidCastException for any other unit type, so
        // the participant must stay "Smushroom". MaxEnrageTime of 1000 seconds is what keeps the
        // boss alive well past its normal enrage span.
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

        // The boss is announced only after every override has been applied by RefreshStats.
        levelManager.OnBossAdded.Invoke(enemy);
    }

    #endregion
}
