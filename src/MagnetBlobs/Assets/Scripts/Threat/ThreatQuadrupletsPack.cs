/*
 * Runs a legendary wave built from one Treedle Twin boss that is forced to create three twins in
 * random lanes. OnEnemySpawned resets the tracked twin list, configures the spawned twin, and
 * subscribes to its OnTwinCreated event. Each twin that event reports gets the same boss stats
 * through SetBossStats. Every configured twin is stored in bossTwins and listens for its own
 * death, and any such death raises the speed override of all tracked twins.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class ThreatQuadrupletsPack : EnemyPack 
{
    #region Public Properties

    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeEnemyReference { get { return "Treedle Twin"; } }
    public string BossEnemyReference { get { return "Tronk"; } }
    public int MasteryCompletionRequirement { get { return 25; } }

    public int BossEnemyHealthOverride { get { return 300; } }
    public float BossEnemyMovementSpeedOverride { get { return 0.2f; } }
    protected float bossMaximumMovementSpeed { get { return 0.35f; } }
    protected bool ScaleSpeedOnHealthRatio { get { return true; } }
    public float BossEnemyScaleOverride { get { return 2.5f; } }
    public float BossMaximumWeight { get { return 1.75f; } }
    public float BossEnemyAdditionalHeightOffset { get { return 0.75f; } }
    public Color BossOverrideColor { get { return new Color(0.72f, 0.5f, 0.39f); } }

    protected override bool RequiresAdditionalPacks { get { return true; } }

    #endregion

    #region Public Methods

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participants = new List<EnemyWaveParticipent>();

        EnemyWaveParticipent treedle_twin = new EnemyWaveParticipent()
        {
            EnemyReference = "Treedle Twin",
            SpawnTimeOffset = 0.0f,
            TravelDirection = Direction.West,
            HeightOffset = 0.0f,
            EliteTrait = EliteTraitType.None
        };

        participants.Add(treedle_twin);

        return participants;
    }

    #endregion

    #region Overridden Methods

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Clear out any twins from their last spawn
        bossTwins.Clear();

        // The direct cast throws InvalidCastException if the spawned unit is not a TreedleTwin, so
        // the participant reference must stay "Treedle Twin".
        TreedleTwin twin = (TreedleTwin)enemy;

        // Force the Treedle Twins to spawn the max number in random lanes
        twin.TwinCountOverride = 3;
        twin.TwinsSpawnInRandomLanesOverride = true;

        // Listen for any children Treedle Twins and update their stats.
        twin.OnTwinCreated.AddListener(OnTwinCreated);

        // Set the main boss's sats
        SetBossStats(enemy);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Shared by the root twin and every twin it reports, so all of them get the same health of
    /// 300, speed of 0.2, scale of 2.5 and contact damage of 10. Each call also announces a boss to
    /// the level manager and adds a death listener.
    /// </summary>
    private void SetBossStats(EnemyUnit enemy)
    {
        enemy.MaxHealthPointsOverride = BossEnemyHealthOverride;
        enemy.SoftMovementSpeedOverride = BossEnemyMovementSpeedOverride;
        enemy.ScaleOverride = BossEnemyScaleOverride;
        enemy.WeightOverride = BossMaximumWeight;
        enemy.AdditionalHeightOffset = BossEnemyAdditionalHeightOffset;
        enemy.IsBoss = true;
        enemy.ApplyRecolour(BossOverrideColor);
        enemy.CollisionDamageOverride = 10;
        enemy.RefreshStats();

        levelManager.OnBossAdded.Invoke(enemy);
        enemy.OnUnitDied.AddListener(OnUnitDied);

        // Keep track of the boss twins
        bossTwins.Add(enemy);
    }

    /// <summary>
    /// Every tracked twin, including the one that just died, has its speed override set to 0.75, up
    /// from the 0.2 given at spawn.
    /// </summary>
    private void OnUnitDied(Unit unit)
    {
        for (int i = 0; i < bossTwins.Count; ++i)
        {
            bossTwins[i].SoftMovementSpeedOverride = 0.75f;
        }
    }

    #endregion

    #region Events

    private void OnTwinCreated(EnemyUnit treedle_twin)
    {
        SetBossStats(treedle_twin);
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Cleared at each root spawn, so it holds only the current root twin and the twins it has
    /// reported.
    /// </summary>
    private List<EnemyUnit> bossTwins = new List<EnemyUnit>();

    #endregion
}
