/*
 * Base class for timed sequences. StartSequence marks the sequence as in progress and records the
 * start time. Progress rises from 0 to 1 over duration, and Concluded is true once it reaches 1.
 */
using UnityEngine;

public abstract class GameSequence
{
    protected virtual float duration => 1f;
    public SequenceState State;

    protected float startTime;

    /// <summary>
    /// With duration 2, one second after start gives 0.5.
    /// </summary>
    public float Progress => Mathf.Clamp01((Time.time - startTime) / duration);

    public virtual bool Concluded => Progress >= 1f;

    public GameSequence()
    {
        State = SequenceState.NotStarted;
    }

    public virtual void StartSequence()
    {
        State = SequenceState.InProgress;
        startTime = Time.time; 
    }

    public virtual void UpdateSequence()
    {

    }

    public virtual void EndSequence()
    {
        State = SequenceState.Ended;
    }
}
