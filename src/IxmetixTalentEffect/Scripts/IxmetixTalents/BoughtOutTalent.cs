/*
 * Activates every purchased Bounty talent on a repeating 15-second timer during the night.
 * Entering NightInProgress schedules the first timed event through qn. When that timer ends,
 * ProcTalent runs the bounties and schedules the next timer, so the chain re-arms itself. If
 * combat is not in progress when a timer ends, nothing fires and no new timer is scheduled, so the
 * chain stops until the next night phase begins.
 */
using UnityEngine;
using System.Collections.Generic;
    using System.Linq;

public class BoughtOutTalent : Talent
{
    public const float TIME_BETWEEN_PROCS = 15f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Bought Out";
    public override string Description => $"Every {TIME_BETWEEN_PROCS} seconds, all Bounty Talents activate automatically";
    public override string Enhancement => string.Format(base.Enhancement, TIME_BETWEEN_PROCS);

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), TIME_BETWEEN_PROCS);
    }

    public override void Equip()
	{
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void Unequip()
    {
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)  {
        if (level_phase != LevelPhase.NightInProgress) {
            return;
        }

        CreateNewTimedEvent();
    }

    private void ProcTalent(TimedEvent timed_event)
	{
        if (!levelManager.CombatInProgress) {
            return;
        }
        ProcTalent();
    }

    /// <summary>
    /// Because this override schedules the next timed event itself, each call adds one more pending
    /// timer, whether the call comes from the timer or from elsewhere.
    /// </summary>
    public override void ProcTalent()
    {
        base.ProcTalent();

        // Filters by runtime type, so subclasses of BountyTalent such as ScienceProjectTalent are
        // included and each is activated once per pass.
        List<Talent> purchasedBountyTalents = runManager.CharacterSheet.PurchasedTalents.Where(t => t is BountyTalent).ToList();

        for (int i = 0; i < purchasedBountyTalents.Count; i++) {
            purchasedBountyTalents[i].ProcTalent();
        }

        CreateNewTimedEvent();
    }

    /// <summary>
    /// A fresh TimedEvent with its own listener is created on every call; none is reused.
    /// </summary>
    private void CreateNewTimedEvent()
	{
        float timeBetweenProcs = TIME_BETWEEN_PROCS;

        TimedEvent toolTimedEvent = qn.AddTimedEvent(timeBetweenProcs);
        toolTimedEvent.OnTimedEventEnded.AddListener(ProcTalent);
    }
}
