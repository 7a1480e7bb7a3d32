/*
 * Halves the time between throwing-weapon throws, which doubles the throw rate, for a while, and
 * spends all remaining Rage to lengthen the buff. The half that is removed is stored on the timed
 * event and added back when it ends. An event 1.5 seconds before the end switches the buff sprite
 * into warning mode.
 */
using UnityEngine;

public class RecklessnessUnleashedAbility : Ability
{
	public override string ReferenceName { get { return "Recklessness Unleashed"; } }
	
	public override string Description { get { return "Use all remaining Rage to double the rate at which all Throwing Weapons are thrown for " + BUFF_DURATION + " seconds\n\n(duration is increased by " + bonusDurationPerRage + " seconds per " + RAGE_REQUIREMENT + " Rage used)"; } }

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), BUFF_DURATION, bonusDurationPerRage, RAGE_REQUIREMENT);
	}

	public override int BaseCost { get { return RAGE_REQUIREMENT; } }
	
	public override float BaseCooldown { get { return 45; } }

	public Color BuffLightColor { get { return Color.red; } }

	private const float BUFF_DURATION = 3;
	private const int RAGE_REQUIREMENT = 10;
	private const float BONUS_DURATION_PER_RAGE = 1;

	/// <summary>
	/// Falls back to the base value when no run exists, so the description can still be built.
	/// </summary>
	private float bonusDurationPerRage { get { return runManager != null ? BONUS_DURATION_PER_RAGE + runManager.CharacterSheet.UnleashedAbilityBonusTimePerRageCost : BONUS_DURATION_PER_RAGE; } }

	public override System.Collections.Generic.List<string> GetTagsToAdd ()
	{
        System.Collections.Generic.List<string> abilityTags = base.GetTagsToAdd ();

        abilityTags.Add ("Unleashed");

        return abilityTags;
    }

    protected override void Cast ()
    {
    	// For example, a 1.0-second interval stores 0.5 and drops to 0.5 seconds.
    	float addAmount = runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows/2;

    	runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows -= addAmount;
        playerUnit.ActivateBuffSprite (BuffLightColor, ID);

        int resourceToUse = runManager.PlayerInstance.CurrentResourceValue;
        runManager.PlayerInstance.UseResource (resourceToUse);
        ResourceUsedOnLastUse += resourceToUse;
        // Integer division: 9 Rage adds no bonus time, while 20 Rage adds two intervals.
        float effectBonusDuration = (resourceToUse/RAGE_REQUIREMENT) * bonusDurationPerRage;
        float totalBuffDuration = BUFF_DURATION + effectBonusDuration;

        gameEventsManager.AddTimedEvent (totalBuffDuration - 1.5f).OnTimedEventEnded.AddListener ((timed_event) => { playerUnit.SetBuffSpriteWarningMode (ID, true); });
        TimedEvent buffEvent = gameEventsManager.AddTimedEvent (totalBuffDuration);
        buffEvent.AssociatedValues.Add (addAmount);
        buffEvent.OnTimedEventEnded.AddListener ((timed_event) =>
        	{
        		// Because each cast keeps its own stored amount, overlapping casts each add back
        		// only what they removed.
        		runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows += timed_event.AssociatedValues[0];
            	playerUnit.DeactivateBuffSprite (ID);
        	});
    }
}
