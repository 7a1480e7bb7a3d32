/*
 * Fills two different random lanes with five enemies each. Every enemy is a coin flip between
 * "Fly" and "Crawley" and appears at a random moment within the first 0.35 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreepyCrawleysPack : EnemyPack
{
    const int LANES_FOR_ENEMIES = 2;
    const int ENEMIES_TO_ADD = 5;
    const float MAXIMUM_SPAWN_DELAY = 0.35f;
    const float MINIMUM_SPAWN_DELAY = 0.15f;

    public override string Description => string.Format(base.Description, LANES_FOR_ENEMIES);
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeEnemyReference => "Fly";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        Direction move_direction = Direction.None;
        // On the second lane the first lane's direction is excluded, so the two lanes differ. The
        // result is ten participants in total.
        for (int i = 0; i < LANES_FOR_ENEMIES; i++)
        {
            List<Direction> excluded_directions = new List<Direction>();
            excluded_directions.Add(move_direction);
            move_direction = InputManager.GetRandomDirection(excluded_directions);

            for (int j = 0; j < ENEMIES_TO_ADD; j++)
            {
                participents.Add(new EnemyWaveParticipent()
                {
                    EnemyReference = Random.value < 0.5f ? "Fly" : "Crawley",
                    SpawnTimeOffset = Random.Range(0f, MAXIMUM_SPAWN_DELAY),
                    TravelDirection = move_direction,
                    HeightOffset = 0f,
                    EliteTrait = EliteTraitType.None,
                });
            }
        }

        return participents;
    }

}
