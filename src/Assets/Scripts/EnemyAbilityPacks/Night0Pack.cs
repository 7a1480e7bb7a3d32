/*
 * Sends six enemies in a burst. Each one is independently a Googly or a Lil' Blob at even odds,
 * has a random direction and spawns within the first 0.25 seconds. No direction is excluded, so
 * several can share a lane.
 */
using System.Collections.Generic;
using UnityEngine;

public class Night0Pack : EnemyPack
{
    const int ENEMIES_TO_SPAWN = 6;
    const float MAXIMUM_SPAWN_DELAY = 0.25f;
    public override TalentRarity Rarity => TalentRarity.Common;
    protected override bool RequiresAdditionalPacks => true;
    public override string RepresentativeTalentIcon => "Night0Pack";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        for(int i = 0; i < ENEMIES_TO_SPAWN; i++)
        {
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = Random.value < 0.5f ? "Googly" : "Lil' Blob",
                SpawnTimeOffset = Random.Range(0f, MAXIMUM_SPAWN_DELAY),
                TravelDirection = InputManager.GetRandomDirection(),
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None,
            });
        }
        return participents;
    }
}
