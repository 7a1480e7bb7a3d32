/*
 * Resource that is emptied at day start and grows in steps. Every fifth qualifying event adds the
 * sheet's RagePerTick. Qualifying events are parries, damage taken, and basic-attack hits whose
 * HitCount is at most 1. InitialiseForClass has to run first, because it wires these events and
 * fetches the colour manager that ChangeCurrentResource uses. With TurnRedOnFullRage, the player
 * turns red at full rage and back to white otherwise.
 */
using UnityEngine;
public class Rage : Resource
{
	private const int HITS_FOR_RAGE_GAIN = 5;

	private int remainingHitsForNextRageGain = HITS_FOR_RAGE_GAIN;

	private ColourManager colourManager;

	protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.Empty;

    public override void InitialiseForClass(CharacterSheet character_sheet)
	{
		base.InitialiseForClass(character_sheet);
		// The parameterless anonymous method can convert to whatever arguments the parry event
		// passes.
		runManager.OnPlayerParry.AddListener(delegate
		{
			OnHitOrParried();
		});
		runManager.OnPlayerDamageTaken.AddListener(OnHitOrParried);
		combatManager.OnAttackHit.AddListener(OnAttackHit);
		colourManager = Manager.Get<ColourManager>();
	}

	private void OnAttackHit(Attack attack)
	{
		if (attack.IsBasicAttack)
		{
			// Hits with a HitCount above 1 do not count.
			if (attack.HitCount <= 1)
			{
				DecrementHitsForRageGain();
			}
		}
	}

	private void OnHitOrParried()
	{
		DecrementHitsForRageGain();
	}

	private void DecrementHitsForRageGain(int decrement = 1)
	{
		// Events after the run is over do not move the counter.
		if (levelManager.CurrentLevelPhase != LevelPhase.RunOver)
		{
			remainingHitsForNextRageGain -= decrement;
			if (remainingHitsForNextRageGain <= 0)
			{
				IncreaseRage();
				// The counter resets to 5 after every gain, and any overshoot from a larger
				// decrement is dropped.
				remainingHitsForNextRageGain = HITS_FOR_RAGE_GAIN;
			}
		}
	}

	private void IncreaseRage()
	{
		ChangeCurrentResource(runManager.CharacterSheet.RagePerTick);
	}

	public override void ChangeCurrentResource(int value)
	{
		base.ChangeCurrentResource(value);
		// Full only at exact equality with the maximum, which is checked after the base method has
		// clamped the value.
		bool isFullRage = CurrentValue == MaximumValue;
		if (runManager.CharacterSheet.TurnRedOnFullRage)
		{
			runManager.PlayerInstance.SetMainColor(isFullRage ? colourManager.GetNiceRedColour() : Color.white);
		}
	}
}
