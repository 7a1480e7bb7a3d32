/*
 * Runs at most one GameSequence at a time. Awake subscribes to the run manager's death and
 * completion events and to the level manager's night-complete event, and each starts its matching
 * sequence. Every Update advances the current sequence and ends it once it reports Concluded. A
 * start request made while a sequence is running is logged and refused.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameSequenceEvent : UnityEvent<GameSequence>
{
}

public class GameSequenceManager : Manager
{
    public GameSequence CurrentSequence;
    
    public GameSequenceEvent OnSequenceStarted = new();
    public GameSequenceEvent OnSequenceEnded = new();

    private RunManager runManager;
    private LevelManager levelManager;

    protected override void Awake()
    {
        base.Awake();
        
        runManager = Manager.Get<RunManager>();
        runManager.OnPlayerDied.AddListener(OnPlayedDied);
        runManager.OnRunComplete.AddListener(OnRunComplete);

        levelManager = Manager.Get<LevelManager>();
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    protected void OnPlayedDied()
    {
        TryStartSequence(new DeathSequence());
    }

    protected void OnRunComplete()
    {
        TryStartSequence(new VictorySequence());
    }

    protected void OnDayComplete()
    {
        TryStartSequence(new PostDaySequence());
    }

    protected override void Update()
    {
        if (CurrentSequence != null)
        {
            // The sequence updates before the Concluded check, so a sequence that concludes during
            // its update ends in the same frame.
            CurrentSequence.UpdateSequence();
            
            if(CurrentSequence.Concluded)
                EndCurrentSequence();
        }
        
        base.Update();
    }

    /// <summary>
    /// Returns false and leaves the running sequence untouched when busy; on success StartSequence
    /// runs before OnSequenceStarted listeners are called.
    /// </summary>
    public bool TryStartSequence(GameSequence sequence)
    {
        if (CurrentSequence != null)
        {
            Debug.LogError($"Trying to start a sequence {sequence} when {CurrentSequence} is still in progress!");
            return false;
        }
        
        CurrentSequence = sequence;

        CurrentSequence.StartSequence();
        OnSequenceStarted.Invoke(CurrentSequence);

        return true;
    }

    /// <summary>
    /// Call this only while a sequence is set. CurrentSequence is cleared last, so OnSequenceEnded
    /// listeners still see it, and a TryStartSequence call from inside them is refused.
    /// </summary>
    public void EndCurrentSequence()
    {
        CurrentSequence.EndSequence();
        OnSequenceEnded.Invoke(CurrentSequence);
        
        CurrentSequence = null;
    }
}
