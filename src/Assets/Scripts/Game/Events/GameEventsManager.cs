/*
 * Keeps a list of running timers and, on each Update, ends those whose elapsed time has reached
 * their duration. Ending a timer removes it from the list, calls its OnTimedEventEnded listeners
 * with the timer, and then clears those listeners. The manager's Update, SlowUpdate and FastUpdate
 * calls are also passed on as the OnTick, OnSlowTick and OnFastTick events. A TimedEvent measures
 * elapsed time from the Time.time at which it was constructed or last reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameEventsManager : Manager
{	
	/// <summary>
	/// Timers still running; entries are removed only by EndTimedEvent.
	/// </summary>
	public List<TimedEvent> CurrentTimedEvents = new(); 
	
	public UnityEvent OnFastTick = new();
	public UnityEvent OnTick = new();
	public UnityEvent OnSlowTick = new();
	
	/// <summary>
	/// The constructor records the start time, so AddTimedEvent(2f) called at time 10 ends on the
	/// first Update where Time.time &gt;= 12.
	/// </summary>
	public TimedEvent AddTimedEvent(float duration)
	{
		var timedEvent = new TimedEvent {Duration = duration};
		CurrentTimedEvents.Add(timedEvent);
		return timedEvent;
	}
	
	protected override void Update()
	{
		base.Update();

		const int maxTimedEventsProcessedPerFrame = 1000;
		
		// Iterating a copy lets EndTimedEvent remove entries, and lets listeners add timers,
		// without breaking the loop.
		var allTimedEvents = CurrentTimedEvents.ToArray();
		// Only the first 1000 entries are checked per frame; the rest wait for a later frame.
		for (int i = 0; i < Mathf.Min(maxTimedEventsProcessedPerFrame, allTimedEvents.Length); i++)
		{
			var timedEvent = allTimedEvents[i];
			if (timedEvent.HasEnded)
				EndTimedEvent(timedEvent);
		}
		
		OnTick.Invoke();
	}

	protected override void SlowUpdate()
	{
		base.SlowUpdate();
		
		OnSlowTick.Invoke();
	}

	protected override void FastUpdate()
	{
		base.FastUpdate();

		OnFastTick.Invoke();
	}

	public void KillTimedEvent(TimedEvent timed_event)
	{
		EndTimedEvent(timed_event);
	}

	/// <summary>
	/// Clearing listeners after the call means a second end of the same timer notifies no one.
	/// </summary>
	private void EndTimedEvent(TimedEvent timed_event)
	{
		CurrentTimedEvents.Remove(timed_event);
		timed_event.OnTimedEventEnded.Invoke(timed_event);
		
		timed_event.OnTimedEventEnded.RemoveAllListeners();
	}
}

public class TimedEvent
{
	public float Duration;

	private float startTime;

	public bool HasEnded => TimeElapsed >= Duration;
	public float TimeElapsed => Time.time - startTime;
	
	public TimedEventEvent OnTimedEventEnded = new();

	public List<float> AssociatedValues = new();
	public List<int> AssociatedIntegerValues = new();
	public List<object> AssociatedObjects = new();

	public TimedEvent()
	{
		startTime = Time.time;
	}

	public void ResetDuration(float duration)
	{
		Duration = duration;
		startTime = Time.time;
	}
	
	/// <summary>
	/// The extension counts from the original start time, not from now.
	/// </summary>
	public void ExtendDuration(float extension)
	{
		Duration += extension;
	}

	public void EndImmediately()
	{
		Duration = 0;
	}

	/// <summary>
	/// Listeners are cleared first, so when the next Update ends this timer no callback fires.
	/// </summary>
	public void ForceDestroy()
	{
		OnTimedEventEnded.RemoveAllListeners();
		Duration = 0f;
	}
}

public class TimedEventEvent : UnityEvent<TimedEvent>
{

}
