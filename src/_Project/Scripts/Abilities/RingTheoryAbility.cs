/*
 * Adds one orbital per cast until the night ends and pulls all orbs in to range 2 for five
 * seconds, after which the range is set to 4. Each cast drops the listener from the previous timed
 * event, so only the latest one resets the range, extending the effect. The count of orbs added is
 * kept so the night-complete listener can remove exactly those and unsubscribe itself.
 */
using UnityEngine;

public class RingTheoryAbility : Ability
{
    const int BASE_ORB_DAMAGE = 3;
    const float RANGE_TO_REDUCE_TO = 2f;

    private float rangeReductionDuration = 5f;
    private int orbsAdded;

    private TimedEvent timedEvent;

    public override string ReferenceName => "Ring Theory";
    public override string Description
    {
        get
        {
            // Falls back to 3 orb damage when no run manager is set.
            return "Create an Orb that orbits you until the end of the night. Your Orbs move closer for the next " + rangeReductionDuration + " seconds " +
                "\n\n(Orbs deal " + (runManager == null ? BASE_ORB_DAMAGE : runManager.CharacterSheet.OrbitalDamage).ToString() + " damage)";
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> returnValue = new System.Collections.Generic.List<GameplayElement>();
        returnValue.Add(new OrbsGameplayElement());
        return returnValue;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), rangeReductionDuration, runManager == null ? BASE_ORB_DAMAGE : runManager.CharacterSheet.OrbitalDamage);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 15;

    /// <summary>
    /// Add an Orb
    /// </summary>
    protected override void Cast()
    {
        // The night-complete listener is subscribed only while no orbs are counted, so repeated
        // casts in one night share one subscription.
        if (orbsAdded <= 0)
        {
            levelManager.OnNightComplete.AddListener(OnDayComplete);
        }

        // The value AddOrbitals returns is what gets counted, so the later removal takes back that
        // many.
        int amount = runManager.CharacterSheet.AddOrbitals(1);

        orbsAdded += amount;

        runManager.CharacterSheet.OrbitalRange = RANGE_TO_REDUCE_TO;

        if (timedEvent!=null)
        {
            timedEvent.OnTimedEventEnded.RemoveListener(OnTimedEventEnded);
        }

        timedEvent = gameEventsManager.AddTimedEvent(rangeReductionDuration);
        timedEvent.OnTimedEventEnded.AddListener(OnTimedEventEnded);
    }

    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        timedEvent = null;
        runManager.CharacterSheet.OrbitalRange = 4f;
    }

    private void OnDayComplete()
    {
        // Remove Added
        runManager.CharacterSheet.AddOrbitals(-orbsAdded);
        orbsAdded = 0;

        // Remove the event OnNightComplete
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
