/*
 * Never drawn at random. Add starts a chain of timed events of length 1 that renew themselves, and
 * each end during a night adds 0.005 to CurrentEnemyKnockbackReductionRatio. Two hundred
 * night-time ticks therefore add 1.0.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyKnockbackDownOverTimeDifficultyBonus : EnemyDifficultyBonus
{
    #region Variables
    private const float KNOCKBACK_REDUCTION_RATIO = 0.005f;
    private const float TIME_BETWEEN_INCREASES = 1f;
    private GameEventsManager gameEventsManager;
    private bool removed;
    #endregion

    #region Virtual Info Properties

    public override string Description => string.Format (base.Description, KNOCKBACK_REDUCTION_RATIO * 100f, TIME_BETWEEN_INCREASES);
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
        // The flag set by Remove makes the pending event's end exit without queuing another, which
        // ends the chain.
        if (removed)
            return;
        // Queuing happens before the night check, so ticks keep firing by day and only take effect
        // at night.
        AddNewTimedEvent();
        if (!levelManager.NightInProgress)
            return;
        levelManager.CurrentEnemyKnockbackReductionRatio += KNOCKBACK_REDUCTION_RATIO;
    }

    public override void Remove ()
    {
        removed = true;
    }
    #endregion
}
