/*
 * Never drawn at random. Add starts a chain of timed events of length 1 that renew themselves, and
 * each end during a night multiplies BaseTimeBetweenEnemySpawns by 0.99.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemySpawnRateUpOverTimeDifficultyBonus : EnemyDifficultyBonus
{
    private const float SPAWN_RATE_INCREASE_RATIO = 0.01f;
    private const float TIME_BETWEEN_INCREASES = 1f;
    private GameEventsManager gameEventsManager;
    private bool removed;

    public override string Description => string.Format (base.Description, 100f * SPAWN_RATE_INCREASE_RATIO, TIME_BETWEEN_INCREASES);
    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add ()
    {
        gameEventsManager = Manager.Get<GameEventsManager>();
        AddNewTimedEvent();
    }

    private void AddNewTimedEvent ()
    {
        gameEventsManager.AddTimedEvent (TIME_BETWEEN_INCREASES).OnTimedEventEnded.AddListener (OnTimedEventEnded);
    }

    private void OnTimedEventEnded (TimedEvent timed_event)
    {
        // Remove sets this flag, and the pending event's end then returns without renewing, which
        // stops the chain.
        if (removed)
            return;
        AddNewTimedEvent();
        if (!levelManager.NightInProgress)
            return;
        // The shrink compounds: 69 night-time ticks leave about half the base time, and 100 leave
        // about 0.366 of it.
        levelManager.BaseTimeBetweenEnemySpawns *= (1f - SPAWN_RATE_INCREASE_RATIO);
    }

    public override void Remove ()
    {
        removed = true;
    }
}
