/*
 * Never drawn at random. Add starts a chain of timed events of length 1 that renew themselves, and
 * each end during a night adds 0.03 to CurrentEnemyBonusHealthRatio. Sixty night-time ticks
 * therefore add 1.8.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyHealthUpOverTimeDifficultyBonus : EnemyDifficultyBonus
{
    #region Variables
    private const float HEALTH_INCREASE_RATIO = 0.03f;
    private const float TIME_BETWEEN_INCREASES = 1f;
    private GameEventsManager gameEventsManager;
    private bool removed;

    #endregion

    #region Virtual Info Properties

    public override string Description => string.Format (base.Description, HEALTH_INCREASE_RATIO * 100f, TIME_BETWEEN_INCREASES);
    public override bool CanUseAsRandomDifficultyBonus => false;
    #endregion

    #region Overrides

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
        // Once Remove has set the flag, the pending event's end returns here without scheduling a
        // successor, so the chain stops.
        if (removed)
            return;
        // The successor is queued before the night check, so the chain survives daytime ticks that
        // change nothing.
        AddNewTimedEvent();
        if (!levelManager.NightInProgress)
            return;
        levelManager.CurrentEnemyBonusHealthRatio += HEALTH_INCREASE_RATIO;
    }

    public override void Remove ()
    {
        removed = true;
    }
    #endregion
}
