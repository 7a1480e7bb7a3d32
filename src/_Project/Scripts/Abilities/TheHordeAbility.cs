/*
 * Each cast cuts the character's time between attacks by 8% of its current value until the night
 * completes, when the total removed is added back. Cuts compound: 1.0 becomes 0.92 and then
 * 0.8464, storing 0.1536 to restore.
 */
using UnityEngine.Events;

public class TheHordeAbility : Ability
{
    const float SUMMON_SPEED_INCREASE = 0.08f;

    public override string Description => "Increase your Summon Speed by " + (SUMMON_SPEED_INCREASE * 100f) + "% until the end of the Night";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (SUMMON_SPEED_INCREASE * 100f));
    }

    public override string ReferenceName => "The Horde";
    public override float BaseCooldown => 15;
    public override int BaseCost => 20;

    private float timeBetweenSummonsRemoved;

    protected override void Cast()
    {
        float amount = runManager.CharacterSheet.TimeBetweenAttacks * SUMMON_SPEED_INCREASE;
        runManager.CharacterSheet.TimeBetweenAttacks -= amount;

        // A zero total marks the first cast since the last reset, so the night-complete listener
        // is added once per night.
        if(timeBetweenSummonsRemoved == 0f)
        {
            levelManager.OnNightComplete.AddListener(OnDayComplete);
        }

        timeBetweenSummonsRemoved += amount;
    }

    private void OnDayComplete()
    {
        // Remove Added
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenSummonsRemoved;
        timeBetweenSummonsRemoved = 0;

        // Remove the event OnNightComplete
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
