/*
 * Builds a boss-race wave: one Gigantic Lorge enters from the west, raised one unit. On spawn it
 * gets four times bonus health and a 1.5 scale, and is flagged as a boss with 25 collision damage.
 * It is then announced through OnBossAdded. Subclasses can change the enemy and its numbers
 * through the virtual properties.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DPSRacePack: EnemyPack
{
    public override string Description
    {
        get
        {
            return string.Format(base.Description, GetEnemyToSpawn().Name);
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string RepresentativeEnemyReference { get { return "Lorge"; } }

    /// <summary>
    /// Looks up the prefab in the resources data, not the level manager, so the description can get
    /// its name. It returns null if no prefab matches EnemyReference.
    /// </summary>
    protected EnemyUnit GetEnemyToSpawn()
    {
        return resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyReference);
    }

    protected virtual string EnemyReference => "Lorge";
    protected virtual float HealthRatio => 4f;
    protected virtual float ScaleMultiplier => 1.5f;
    protected virtual float HeightOffset => 1f;
    /// <summary>
    /// A value of -1 or any other non-positive value means "leave the enemy's speed alone". Only
    /// positive values are applied in OnEnemySpawned.
    /// </summary>
    protected virtual float SoftMovementSpeedOverride => -1f;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        listToReturn.Add(new EnemyWaveParticipent()
        {
            EnemyReference = EnemyReference,
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.West,
            HeightOffset = HeightOffset,
            EliteTrait = EliteTraitType.Gigantic
        });

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);
        enemy.SetBonusHealthRatio(HealthRatio);
        enemy.SetScaleMultiplier(ScaleMultiplier);

        if(SoftMovementSpeedOverride > 0f)
        {
            enemy.SoftMovementSpeedOverride = SoftMovementSpeedOverride;
        }

        enemy.IsBoss = true;
        enemy.CollisionDamageOverride = 25;

        // Fired last, after the boss flags and stats are set, so listeners see the finished boss.
        levelManager.OnBossAdded.Invoke(enemy);
    }
}
