/*
 * Builds a 24-fly swarm: six flies from each of four directions, with the integer values 0–3 cast
 * to Direction. In every direction, fly j spawns at j × 0.5 s (0 to 2.5 s), so four flies appear
 * together at each step. Heights alternate between +0.25 for even j and -0.25 for odd j.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

public class IckyPack : EnemyPack 
{
	private const int FLIES_PER_DIRECTION = 6;

    public override string Description { get { return string.Format(base.Description, FLIES_PER_DIRECTION); } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string RepresentativeEnemyReference { get { return "Fly"; } }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        float TIME_BETWEEN_SPAWNS = 0.5f;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < FLIES_PER_DIRECTION; j++)
            {
                float heightOffset = (j % 2 == 0) ? 0.25f : -0.25f;

                listToReturn.Add(new EnemyWaveParticipent()
                {
                    EnemyReference = "Fly",
                    SpawnTimeOffset = j * TIME_BETWEEN_SPAWNS,
                    TravelDirection = (Direction)i,
                    HeightOffset = heightOffset,
                    EliteTrait = EliteTraitType.None
                });
            }
        }

        return listToReturn;
    }
}
