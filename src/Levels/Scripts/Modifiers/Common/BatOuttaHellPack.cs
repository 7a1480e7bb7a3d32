/*
 * Builds a wave of two Gigantic elite "Monch" enemies that spawn together, each asked for a random
 * travel direction with the other's direction excluded.
 */
using System.Collections.Generic;

public class BatOuttaHellPack : EnemyPack
{
    const int ENEMIES_TO_SPAWN = 2;
    const float TIME_BETWEEN_SPAWNS = 0f;

    public override string Description => string.Format(base.Description, ENEMIES_TO_SPAWN);
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "TenaciousDemons";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        // Starts at None so the first pick excludes nothing real. Each later pick excludes the
        // previous one, so with two enemies the pair gets different directions.
        Direction move_direction = Direction.None;
        for (int i = 0; i < ENEMIES_TO_SPAWN; i++)
        {
            List<Direction> excluded_directions = new List<Direction>();
            excluded_directions.Add(move_direction);
            move_direction = InputManager.GetRandomDirection(excluded_directions);

            // TIME_BETWEEN_SPAWNS is 0, so every offset is 0 and both enemies appear at once.
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Monch",
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = move_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.Gigantic,
            });
        }

        return participents;
    }

}
