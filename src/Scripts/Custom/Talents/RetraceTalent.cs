/*
 * On a successful proc roll, schedules a second activation of the ability that last triggered the
 * talent, after a short random delay. The talent's own proc bookkeeping runs only when the repeat
 * activation fires.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class RetraceTalent : OnAbilityUseTalent
{
    private const float PROC_CHANCE = 0.15f;

    private const float MINIMUM_CAST_DELAY = 0.15f;
    private const float MAXIMUM_CAST_DELAY = 0.5f;

    public override string ReferenceName	=> "Retrace";

    public override string Description		=> $"Whenever you use a Potion Ability you have a {PROC_CHANCE * 100f}% chance to cast it an additional time (using an additional Charge)";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * PROC_CHANCE);
    }

    public override void ProcTalent()
    {
        // Continues only when Random.value is at most 0.15, which is about one potion use in
        // seven.
        if (Random.value > PROC_CHANCE)
            return;

        float delay = Random.Range(MINIMUM_CAST_DELAY, MAXIMUM_CAST_DELAY);

        TimedEvent timed_event = qn.AddTimedEvent(delay);

        timed_event.OnTimedEventEnded.AddListener((ended_event) =>
        {
            // mostRecentProccingAbility is read when the timer ends, not when the roll succeeded,
            // so an ability used during the 0.15 to 0.5 second delay is the one recast.
            mostRecentProccingAbility.Activate(true, true);
            base.ProcTalent();
        });
    }
}
