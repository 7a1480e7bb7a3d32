/*
 * Spawns one westbound "Treedle Twin" and, once it exists, configures it through its TreedleTwin
 * overrides. It should produce its extra twins in random lanes and use a faster enraged speed.
 * Subclasses can change the total and the speed through the virtual properties.
 */
using System.Collections.Generic;

public class DeepRootsPack : EnemyPack
{
    public override string Description => string.Format(base.Description, treedleTwinsToSpawn);
    public override string RepresentativeTalentIcon => "DeepRoots";
    public override TalentRarity Rarity => TalentRarity.Common;
    protected virtual int treedleTwinsToSpawn => 3;
    protected virtual float enragedMovementSpeedOverride => 1.75f;
    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Treedle Twin",
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.West,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.None,
        });

        return participents;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // A hard cast: the "Treedle Twin" reference must produce a TreedleTwin, or this throws.
        TreedleTwin treedle_twin = (TreedleTwin)enemy;
        // Set one below the total because the spawned unit itself is one of the twins: the default
        // 3 gives 2.
        treedle_twin.TwinCountOverride = (treedleTwinsToSpawn - 1);
        treedle_twin.TwinsSpawnInRandomLanesOverride = true;
        treedle_twin.EnragedMovementSpeed = enragedMovementSpeedOverride;
    }
}
