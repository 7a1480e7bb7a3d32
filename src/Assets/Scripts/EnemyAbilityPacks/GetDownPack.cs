/*
 * For two different random directions, sends a Googly and then three Tatty that arrive after a
 * delay set by the direction, with random gaps between them. Any Rat that spawns gets its burrow
 * distance override set to 100. The description is filled with the direction count.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetDownPack : EnemyPack
{
    const int DIRECTIONS_TO_SPAWN = 2;
    const int TATTYS_TO_DEFEND = 3;
    const float TIME_FOR_DEFENSE = 2f;

    public override string Description => string.Format(base.Description, DIRECTIONS_TO_SPAWN);
    public override string RepresentativeTalentIcon => "Vibranium";
    public override TalentRarity Rarity => TalentRarity.Common;
    protected override bool RequiresAdditionalPacks => true;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        Direction direction_to_avoid = Direction.None;
        for(int i = 0; i < DIRECTIONS_TO_SPAWN; i++)
        {
            Direction random_direction = InputManager.GetRandomDirection(new List<Direction>{ direction_to_avoid });       
            // Each direction group starts one second after the one before, so the two groups start
            // at 0 and 1.
            float offset_time = 1f * i;
            
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Googly",
                SpawnTimeOffset = offset_time,
                TravelDirection = random_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None
            });

            float offset_delay = 0f;
            for(int j = 0; j < TATTYS_TO_DEFEND; j++)
            {
                // The first Tatty gets no extra gap. Later ones add a cumulative 1 to 2 seconds
                // each. For an East group at offset 1 with rolls of 1.4 and 1.8, the Tatty arrive
                // at 3, 4.4 and 6.2.
                if(j > 0)
                {
                    offset_delay += Random.Range(1f, 2f);
                }
                float defense_time = GetTimeForDefense(random_direction) + offset_delay;
                participents.Add(new EnemyWaveParticipent()
                {
                    EnemyReference = "Tatty",
                    SpawnTimeOffset = offset_time + defense_time,
                    TravelDirection = random_direction,
                    HeightOffset = 0f,
                    EliteTrait = EliteTraitType.None
                });
            }
            direction_to_avoid = random_direction;
        }
        return participents;
    }
    /// <summary>
    /// East and West wait 2 seconds. North, South and any other value wait 1 second.
    /// </summary>
    private float GetTimeForDefense(Direction direction)
    {
        switch(direction)
        {
            case Direction.North:
                return 1f;
            case Direction.South:
                return 1f;
            case Direction.East:
                return 2f;
            case Direction.West:
                return 2f;
            default:
                return 1f;
        }
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // The override is applied only to units that are Rat.
        Rat tatty = enemy as Rat;
        if(tatty != null)
        {
            tatty.MaximumDistanceFromPlayerForBurrowOverride = 100f;
        }
    }
}
