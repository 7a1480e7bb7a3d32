/*
 * Never drawn at random. Add starts a chain of timed events of length 30 that renew themselves;
 * each time one ends during a night, 5 is added to EnemyDamageBonus. The next event is queued
 * before the night check, so the chain keeps running through days. Remove only sets a flag, and
 * the next event end stops the chain without renewing it.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyDamageUpOverTimeDifficultyBonus : EnemyDifficultyBonus
{
    private const float TIME_BETWEEN_INCREASES = 30f;
    private const int DAMAGE_UP = 5;
    private GameEventsManager gameEventsManager;
    private bool removed;

    public override string Description => string.Format (base.Description, DAMAGE_UP, TIME_BETWEEN_INCREASES);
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
        if (removed)
            return;
        AddNewTimedEvent();
        if (!levelManager.NightInProgress)
            return;
        levelManager.EnemyDamageBonus += 5;
    }

    public override void Remove ()
    {
        removed = true;
    }
}
