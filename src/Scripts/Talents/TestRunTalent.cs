/*
 * Activates a random ability every TIME_BETWEEN_PROCS seconds during nights. Entering the
 * NightInProgress phase starts a timer. When it ends, the overload taking a TimedEvent stops the
 * chain if combat isn't in progress, or else calls ProcTalent, which activates an ability and
 * schedules the next timer.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class TestRunTalent : Talent
{
    public const float TIME_BETWEEN_PROCS = 10f;

    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override string ReferenceName
    {
        get { return "Test Run"; }
    }

    public override string Description
    {
        get { return "Every " + TIME_BETWEEN_PROCS.ToString() + " seconds, you use a Random Ability (without using a Charge)"; }
    }

    public override string Enhancement
    {
        get { return string.Format(base.Enhancement, TIME_BETWEEN_PROCS); }
    }

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(EdSaysChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), TIME_BETWEEN_PROCS);
    }

    public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    /// <summary>
    /// This empty override means the base Unequip is not run for this talent.
    /// </summary>
    public override void Unequip()
    {
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
        {
            return;
        }

        CreateNewTimedEvent();
    }

    private void ProcTalent(TimedEvent timed_event)
    {
        if (!levelManager.CombatInProgress)
        {
            // Returning here schedules no new timer, so the chain waits until NightInProgress is
            // entered again.
            return;
        }

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // One random key per ability picks a random one. With an empty list nothing is activated,
        // but the next timer is still set.
        Ability ability = runManager.CharacterSheet.AbilityList.OrderBy(a => UnityEngine.Random.value).FirstOrDefault();
        ability?.Activate(true);

        CreateNewTimedEvent();
    }

    private void CreateNewTimedEvent()
    {
        float time_per_day = levelManager.TimePerDay;
        TimedEvent timed_event = qn.AddTimedEvent(TIME_BETWEEN_PROCS);
        timed_event.OnTimedEventEnded.AddListener(ProcTalent);
    }
}
