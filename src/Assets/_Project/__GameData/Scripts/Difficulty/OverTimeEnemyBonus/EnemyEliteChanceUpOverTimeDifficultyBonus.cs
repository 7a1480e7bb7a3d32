/*
 * Never drawn at random. Add starts a self-renewing chain of timed events of length 3, and each
 * end during a night adds 0.0056 to EnemyEliteProbability. A hundred night-time ticks, or 300 of
 * event time, therefore add 0.56.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyEliteChanceUpOverTimeDifficultyBonus : EnemyDifficultyBonus
{
    #region Variables

    private const float ELITE_CHANCE_INCREASE = 0.0056f;
    private const float TIME_BETWEEN_INCREASES = 3f;
    private GameEventsManager gameEventsManager;
    private bool removed;
    #endregion

    #region Virtual Info Properties

    public override string Description => string.Format (base.Description, ELITE_CHANCE_INCREASE * 100f, TIME_BETWEEN_INCREASES);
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
        // Remove cannot cancel the queued event, so this flag makes its end return without queuing
        // another, which ends the chain.
        if (removed)
            return;
        // Renewing before the night check keeps ticks coming through the day, even though they
        // only count at night.
        AddNewTimedEvent();
        if (!levelManager.NightInProgress)
            return;
        levelManager.EnemyEliteProbability += ELITE_CHANCE_INCREASE;
    }

    public override void Remove ()
    {
        removed = true;
    }
    #endregion
}
