/*
 * Never drawn at random. Add starts a chain of timed events of length 25, and each end during a
 * night raises MaxEnemiesToSpawn up to MaximumEnemySpawnCap, then MinEnemiesToSpawn up to Max. The
 * description receives 1 and 25.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemySpawnCountUpOverTimeDifficultyBonus : EnemyDifficultyBonus
{
    #region Variables

    private const float ELITE_CHANCE_INCREASE = 0.01f;
    private const float TIME_BETWEEN_INCREASES = 25f;
    private GameEventsManager gameEventsManager;
    private bool removed;
    #endregion

    #region Virtual Info Properties

    public override string Description => string.Format (base.Description, 1f, TIME_BETWEEN_INCREASES);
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
        if (removed)
            return;
        // Once Max is at the cap and Min has reached Max, the chain ends for good, because no
        // successor is queued. This check runs before the night check, so the chain can also end
        // by day.
        if (levelManager.MaxEnemiesToSpawn >= levelManager.MaximumEnemySpawnCap && levelManager.MinEnemiesToSpawn >= levelManager.MaxEnemiesToSpawn)
            return;
        // The successor is queued before the night check, so daytime ticks keep the chain alive
        // without changing counts.
        AddNewTimedEvent();
        if (!levelManager.NightInProgress)
            return;
        if (levelManager.MaxEnemiesToSpawn < levelManager.MaximumEnemySpawnCap)
            levelManager.MaxEnemiesToSpawn++;
        else
            levelManager.MinEnemiesToSpawn++;
    }

    public override void Remove ()
    {
        removed = true;
    }
    #endregion
}
