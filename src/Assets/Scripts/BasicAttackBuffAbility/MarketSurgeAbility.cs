/*
 * Grants a fifth ability slot when added. When cast, it lets abilities critically strike for
 * DURATION seconds, using the character's critical strike chance read at cast time. Casting while
 * the buff runs only restarts its timer. The end handler hides the buff sprite, clears the timer
 * reference and resets the ability crit chance to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MarketSurgeAbility : Ability
{
    public override string ReferenceName { get => "Market Surge"; }
    public override string Description
	{
		get
		{
            string developingString = "";

            // The slot sentence appears outside a run or while fewer than 5 slots exist, the same
            // test PrefixActive uses.
            if(runManager == null || runManager.CharacterSheet.MaximumAbilityCount < 5)
			{
                developingString += "Gain a 5th Ability Slot. ";
			}

            developingString += "For the next " + DURATION + " seconds your Abilities can Critically Strike (with chance equal to your normal Critical Strike Chance)";

            return developingString;
		}
	}
    protected override bool PrefixActive()
    {
        return runManager == null || runManager.CharacterSheet.MaximumAbilityCount < 5;
    }
	protected override string GetLocalizedDescription() => base.GetLocalizedDescription();
	public override int BaseCost => 25;
    public override float BaseCooldown => 45;

    private const float DURATION = 30f;

    private TimedEvent buffTimedEvent;

    public virtual Color BuffLightColor => (Color.red + Color.yellow) / 2f;//Orange

	public override void Add()
	{
		base.Add();

        // Sets the slot count to exactly 5.
        runManager.CharacterSheet.MaximumAbilityCount = 5;
	}

	protected override void Cast()
    {
        if(buffTimedEvent != null)
        {
            // A refresh does not re-read CriticalStrikeChance, so the value copied on the first
            // cast stays in effect.
            buffTimedEvent.ResetDuration(DURATION);
            return;
        }

        playerUnit.ActivateBuffSprite(BuffLightColor, ID);

        buffTimedEvent = gameEventsManager.AddTimedEvent(DURATION);
        buffTimedEvent.OnTimedEventEnded.AddListener(OnBuffEnded);

        runManager.CharacterSheet.AbilityCriticalStrikeChance = runManager.CharacterSheet.CriticalStrikeChance;
    }

    private void OnBuffEnded(TimedEvent timed_event)
    {
        playerUnit.DeactivateBuffSprite(ID);

        buffTimedEvent = null;

        runManager.CharacterSheet.AbilityCriticalStrikeChance = 0f;
    }
}
