/// <summary>
/// Base for temporary enchants. Each ability-use proc starts a timed event that applies AddEnchant
/// and calls RemoveEnchant when the event ends. With stacking off, a proc while an enchant is
/// active only refreshes the timer.
/// </summary>
public abstract class WeaponEnchantTalent : OnAbilityUseTalent
{
    protected virtual float Duration { get { return 2.0f; } }
    protected virtual bool allowStacking { get { return false; } }

    /// <summary>
    /// The enchant currently applied, or null when none is active.
    /// </summary>
    TimedEvent activeTimedEvent;

    public override void ProcTalent()
    {
        base.ProcTalent();

        // For example, with the default 2 seconds, a second proc 1.5 seconds in calls
        // ResetDuration with the full Duration instead of applying a second bonus.
        if (!allowStacking && activeTimedEvent != null)
        {
            activeTimedEvent.ResetDuration(Duration);
            return;
        }

        TimedEvent timed_event = qn.AddTimedEvent(Duration);
        timed_event.OnTimedEventEnded.AddListener(EndTalentProc);

        AddEnchant(timed_event);

        activeTimedEvent = timed_event;
    }

    protected abstract void AddEnchant(TimedEvent timed_event);

    private void EndTalentProc(TimedEvent timed_event)
    {
        RemoveEnchant(timed_event);

        // Clearing the field lets the next proc start a new event and apply the enchant again.
        activeTimedEvent = null;
    }

    protected abstract void RemoveEnchant(TimedEvent timed_event);
}
