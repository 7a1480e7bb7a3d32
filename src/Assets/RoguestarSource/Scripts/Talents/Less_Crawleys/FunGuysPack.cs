/*
 * Builds a wave of two Smushrooms entering from the east and west at once. Each one has a huge
 * shield-hit count, and a 30-second timer makes it die when the timer runs out. The pack may
 * appear only at index 0 and sets RequiresAdditionalPacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class FunGuysPack: EnemyPack
{
    private const float DEATH_TIME = 30f;

    public override string Description
    {
        get
        {
            return string.Format(base.Description, DEATH_TIME);
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string RepresentativeEnemyReference { get { return "Smushroom"; } }
    protected override bool RequiresAdditionalPacks => true;

    public override bool EnemyPackCanAppearAtIndex(int index)
    {
        return index == 0;
    }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        List<Direction> travelDirections = new List<Direction>()
        {
            Direction.East,
            Direction.West
        };

        for(int i = 0; i < travelDirections.Count; i++)
        {
            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Smushroom",
                SpawnTimeOffset = 0f,
                TravelDirection = travelDirections[i],
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None
            });
        }

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Stats are refreshed right after the override is written, so the new shield-hit count
        // takes effect.
        enemy.HitsToShieldOverride = 999999;
        enemy.RefreshStats();

        Squisher squisherEnemy = enemy as Squisher;

        // Only Squisher enemies have an enrage timer, so other types skip this step.
        if(squisherEnemy != null)
        {
            squisherEnemy.MaxEnrageTime = 1000f;
        }

        // Each enemy gets its own timed event and is stored as its first associated object.
        // OnTimedEventEnded reads it back from there.
        TimedEvent timedEvent = gameEventsManager.AddTimedEvent(DEATH_TIME);
        timedEvent.AssociatedObjects.Add(enemy);
        timedEvent.OnTimedEventEnded.AddListener(OnTimedEventEnded);
    }

    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        (timed_event.AssociatedObjects[0] as EnemyUnit).Die(false);   
    }
}
