/*
 * Spawns a single Tronk heading East or West at even odds. On spawn it is set burning and given a
 * bonus health ratio of -0.1. RequiresAdditionalPacks is true, so this pack is not expected to
 * make up a wave alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ForestFirePack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "FlameHelper";
    protected override bool RequiresAdditionalPacks => true;
    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        // Random.value is compared against 0.5, so East and West are equally likely.
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Tronk",
            SpawnTimeOffset = 0f,
            TravelDirection = Random.value < 0.5f ? Direction.East : Direction.West,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.None
        });
        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);
        
        enemy.TryAddStatusEffect(new BurningStatusEffect());
        // The negative ratio is applied after the burning status has been added.
        enemy.SetBonusHealthRatio(-0.1f, true);
    }
}
