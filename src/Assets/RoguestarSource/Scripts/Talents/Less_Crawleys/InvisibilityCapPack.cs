/*
 * Sends six random Easy-level enemies one second apart, each with the Spectral elite trait. Each
 * one is picked on its own from every prefab whose ChallengeLevel matches, so repeats can happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvisibilityCapPack : CapEnemyPack
{
    private const float TIME_BETWEEN_SPAWNS = 1f;

    public override string Description => string.Format(base.Description, EnemiesToSpawn);
    public override string RepresentativeTalentIcon => "Haze";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override EliteTraitType EliteTraitType => global::EliteTraitType.Spectral;
    public override EnemyChallengeLevel EnemyChallengeLevel => global::EnemyChallengeLevel.Easy;
    protected override int EnemiesToSpawn => 6;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        // At least one Easy prefab is needed. With none, the index lookup below throws.
        List<EnemyUnit> validEnemies = levelManager.AllEnemyPrefabs.Where(e => e.ChallengeLevel == EnemyChallengeLevel).ToList();

        Direction previous_direction = Direction.None;

        for (int i = 0; i < EnemiesToSpawn; i++)
        {
            // Each call gets a list holding the previous pick. On the first pass that pick is
            // Direction.None.
            Direction new_direction = InputManager.GetRandomDirection(new List<Direction>() { previous_direction });

            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = validEnemies[UnityEngine.Random.Range(0, validEnemies.Count)].ReferenceName,
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = new_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType
            });

            previous_direction = new_direction;
        }

        return listToReturn;
    }
}
