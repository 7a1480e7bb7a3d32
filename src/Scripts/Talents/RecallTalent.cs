/*
 * Keeps recasting an ability on a timer. A proc starts a REPEAT_TIME timer unless one is already
 * pending. Each timer end activates mostRecentProccingAbility, counts a proc and starts the next
 * timer. The chain stops at the first timer end that finds no night in progress or no ability.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class RecallTalent : OnAbilityUseTalent
{
    private const float REPEAT_TIME = 5f; // <- EDITABLE

    private TimedEvent nextTimedEvent;

    public override string ReferenceName
    {
        get { return "Recall"; }
    }

    public override string Description
    {
        get { return "Whenever you use a Potion Ability you will use the same Ability with no cost every " + REPEAT_TIME.ToString() + " seconds until another Ability is used"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThriftStoreChallenge);

    protected override bool activateFromTalentUses => false;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), REPEAT_TIME);
    }

    public override void ProcTalent()
    {
        // A pending timer blocks a new one, so repeated uses don't stack timers.
        if (nextTimedEvent != null)
        {
            return;
        }

        AddTimedEventForAbilityUse();
    }

    private void AddTimedEventForAbilityUse()
    {
        nextTimedEvent = qn.AddTimedEvent(REPEAT_TIME);
        nextTimedEvent.OnTimedEventEnded.AddListener(OnTimedEventComplete);
    }

    private void OnTimedEventComplete(TimedEvent timed_event)
    {
        // The field is cleared first, so when the chain stops below, the next proc can start a
        // fresh timer.
        nextTimedEvent = null;

        if (!levelManager.NightInProgress)
        {
            return;
        }

        if (mostRecentProccingAbility == null)
        {
            return;
        }

        mostRecentProccingAbility.Activate(true, false, false);

        // This calls the base proc directly rather than the override above, so only the next line
        // schedules a timer.
        base.ProcTalent();

        AddTimedEventForAbilityUse();
    }
}
