/*
 * Builds a single-enemy wave: one Dr. Bones enters from the east or west with an even chance and
 * no changes to its stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrBonesPack: EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string RepresentativeEnemyReference => "Dr. Bones";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        Direction travelDirection = Random.value < 0.5f ? Direction.East : Direction.West;

        listToReturn.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Dr. Bones",
            SpawnTimeOffset = 0f,
            TravelDirection = travelDirection,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.None
        });

        return listToReturn;
    }
}
