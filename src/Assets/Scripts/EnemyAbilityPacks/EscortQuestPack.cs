/*
 * Sends one Defiant elite Skelebob with four Flies trailing it, all in the same random direction
 * at 0.75 speed. When the Skelebob spawns, its resurrection time is overridden to 4 seconds.
 */
using System.Collections.Generic;

public class EscortQuestPack : EnemyPack
{
    const int FLIES_TO_SPAWN = 4;

    /// <summary>
    /// These lists run in parallel and are indexed by fly number, so each needs at least
    /// FLIES_TO_SPAWN entries. For example, fly 2 spawns at 1.75 seconds with a height offset of
    /// 0.15.
    /// </summary>
    List<float> heightOffsets;
    List<float> spawnDelays;

    public EscortQuestPack()
    {
        heightOffsets = new List<float>{ 0.25f, -0.15f, 0.15f, -0.25f };
        spawnDelays = new List<float>{ 1f, 1.5f, 1.75f, 2f };
    }
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "Averice";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        
        // The direction is picked once, so the whole escort travels in a single lane.
        Direction travel_direction = InputManager.GetRandomDirection();
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Skelebob",
            SpawnTimeOffset = 0f,
            TravelDirection = travel_direction,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.Defiant,
            SoftMovementSpeedOverride = 0.75f
        });

        for(int i = 0; i < FLIES_TO_SPAWN; i++)
        {
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Fly",
                SpawnTimeOffset = spawnDelays[i],
                TravelDirection = travel_direction,
                HeightOffset = heightOffsets[i],
                EliteTrait = EliteTraitType.None,
                SoftMovementSpeedOverride = 0.75f
            });
        }
        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Only the Skelebob gets the override. The Flies pass through with just the base handling.
        Skelebob skelebob = enemy as Skelebob;
        if(skelebob == null)
        {
            return;
        }
        skelebob.RessurectionTimeOverride = 4f;
    }
}
