/*
 * Sends ten small enemies down a single randomly chosen sideways lane, half a second apart, all at
 * a softened speed of 0.75.
 */
using System.Collections.Generic;

public class ChainLinkPack : EnemyPack
{
    const int ENEMIES_TO_SPAWN = 10;
    const float TIME_BETWEEN_SPAWNS = 0.5f;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "Cultivate";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        List<Direction> excluded_directions = new List<Direction>();
        excluded_directions.Add(Direction.North);
        excluded_directions.Add(Direction.South);
        // The direction is picked once before the loop, so every enemy shares the same lane.
        Direction move_direction = InputManager.GetRandomDirection(excluded_directions);
        for (int i = 0; i < ENEMIES_TO_SPAWN; i++)
        {

            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = i % 3 == 0 ? "Lil' Blob" : "Fly",
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = move_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None,
                SoftMovementSpeedOverride = 0.75f
            });
        }

        return participents;
    }
}
