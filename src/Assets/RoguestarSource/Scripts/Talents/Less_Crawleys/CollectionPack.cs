/*
 * Builds a wave of nine Lil' Blobs, spawned 0.5 s apart (offsets 0 to 4 s), each from a random
 * direction. Each blob gets the elite trait whose enum value equals its loop index, 0 through 8.
 * The pack sets RequiresAdditionalPacks.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

public class CollectionPack : EnemyPack 
{
	private const float TIME_BETWEEN_SPAWNS = 0.5f;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string RepresentativeTalentIcon { get { return "ShelfSpace"; } }
    protected override bool RequiresAdditionalPacks => true;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        for (int i = 0; i < 9; i++)
        {
            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Lil' Blob",
                SpawnTimeOffset = i * TIME_BETWEEN_SPAWNS,
                TravelDirection = InputManager.GetRandomDirection(),
                HeightOffset = 0f,
                EliteTrait = (EliteTraitType)i
            });
        }

        return listToReturn;
    }
}
