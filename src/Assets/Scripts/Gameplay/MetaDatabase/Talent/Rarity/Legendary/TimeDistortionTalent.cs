/*
 * Recasts each ability the player uses a second time after a randomised delay. Equip adds
 * ProcTalent(Ability) to the run manager's ability-used event, and Unequip removes it. Each call
 * reactivates the ability when a timed event ends, then runs the talent's proc.
 */
using UnityEngine;

public class TimeDistortionTalent : Talent
{
    public const float AVERAGE_CAST_DELAY = 0.35f;
    public const float CAST_DELAY_VARIANCE = 0.25f;
    private const float PROC_PROBABILITY = 1f;

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string ReferenceName => "Echomancy";
    public override string Description => "Whenever you cast an ability it will cast a second time after a short delay with no cost" + StringUtility.FormatTextToReferenceStyle("Fireball, <size=50%>Fireball, </size><size=25%>Fireball</size>");

    public override void Equip()
    {
        runManager.OnAbilityUsed.AddListener(ProcTalent);
    }

    public override void Unequip()
    {
        runManager.OnAbilityUsed.RemoveListener(ProcTalent);
    }

    public void ProcTalent(Ability ability)
    {
        // With PROC_PROBABILITY at 1 this never returns, since Random.value does not exceed 1.
        if (Random.value > PROC_PROBABILITY)
        {
            return;
        }

        // The delay spans 0.10 to 0.60 around the 0.35 average.
        float cast_delay = AVERAGE_CAST_DELAY + Random.Range(-CAST_DELAY_VARIANCE, CAST_DELAY_VARIANCE);
        TimedEvent timed_event = qn.AddTimedEvent(cast_delay);

        timed_event.OnTimedEventEnded.AddListener((TimedEvent timed_event) =>
        {
            ability.Activate(true);
            // Resolves to the inherited parameterless ProcTalent, not to this Ability overload.
            ProcTalent();
        });
    }
}
