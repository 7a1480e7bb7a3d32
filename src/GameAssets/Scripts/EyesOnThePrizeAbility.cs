/*
 * Ability that raises the maximum ability count to 5 when added, and on cast starts a 10-second
 * buff. While the buff runs, each enemy kill increments the combo count two extra times. A recast
 * during the buff only resets the timer, and when the timer ends OnBuffEnded hides the sprite,
 * clears the timer field and detaches the kill listener.
 */
using UnityEngine;
using UnityEngine.Events;

public class EyesOnThePrizeAbility : Ability
{
    private const float DURATION = 10;
    private const int ADDITIONAL_COMBO_TO_GRANT = 2;

    public override string ReferenceName => "Eyes on the Prize";

    public override string Description
    {
        get
        {
            string return_val = "";

            // The slot prefix appears only when there is no run or fewer than 5 slots;
            // PrefixActive tests the same condition, so keep the two in step.
            if (runManager == null || runManager.CharacterSheet.MaximumAbilityCount < 5)
            {
                return_val += "Gain a 5th Ability Slot. ";
            }

            return_val += $"For the next {DURATION} seconds all kills are worth {ADDITIONAL_COMBO_TO_GRANT} additional kills on the Combo Meter";

            return return_val;
        }
    }

    protected override bool PrefixActive()
    {
        return runManager == null || runManager.CharacterSheet.MaximumAbilityCount < 5;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), DURATION, ADDITIONAL_COMBO_TO_GRANT);
    }

    public override int BaseCost => 10;

    public override float BaseCooldown => 25;

    private TimedEvent buffTimedEvent;

    public virtual Color BuffLightColor => (Color.green + Color.white) / 2;

    public override void Add()
    {
        base.Add();

        // Sets the count to 5 outright rather than adding a slot.
        runManager.CharacterSheet.MaximumAbilityCount = 5;
    }

    protected override void Cast()
    {
        // A non-null timer means the kill listener is already attached, so only the duration is
        // reset.
        if (buffTimedEvent != null)
        {
            buffTimedEvent.ResetDuration(DURATION);
        }
        else
        {
            playerUnit.ActivateBuffSprite(BuffLightColor, ID);

            buffTimedEvent = gameEventsManager.AddTimedEvent(DURATION);

            buffTimedEvent.OnTimedEventEnded.AddListener(OnBuffEnded);

            levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
        }       
    }

    private void OnEnemyKilled(Unit unit)
    {
        // Each kill while the buff runs calls IncrementComboCount twice here.
        for (int i = 0; i < ADDITIONAL_COMBO_TO_GRANT; i++)
        {
            runManager.IncrementComboCount();
        }
    }

    private void OnBuffEnded(TimedEvent timed_event)
    {
        playerUnit.DeactivateBuffSprite(ID);

        // Clearing this lets the next cast attach the listener and light the sprite again.
        buffTimedEvent = null;

        levelManager.OnEnemyKilled.RemoveListener(OnEnemyKilled);
    }
}
