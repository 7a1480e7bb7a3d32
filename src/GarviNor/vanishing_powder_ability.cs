/*
 * Makes the player semi-transparent and applies a Confused status to every living enemy. A
 * 4-second timer restores the colour when it runs out, and only the most recent cast's timer
 * counts. Upgrade A adds one extra shot per basic attack for each cast while the effect is active.
 * Upgrade B makes the first use each night free and cuts the cooldown by 2 seconds. A per-night
 * use counter, reset by a listener that unsubscribes itself, drives the free first use.
 */
using UnityEngine;

public class VanishingPowderAbility : Ability
{
	public override string ReferenceName { get { return "Vanishing Powder"; } }
	
	public override string Description
	{
		get
		{
			// The effect name comes from the status list, which always holds a single
			// ConfusedStatusEffect.
			string description = "You become unseen to the enemies, causing them to be " + GetStatusEffectsToDisplay()[0].Name;

			if (gameFlowManager.CurrentGameState == GameState.InGame)
			{
				if (runManager.CharacterSheet.HasAbilityUpgradeA)
					description += "\n\n<b>[" + UpgradeAName + "]</b> you fire an additional bullet while active";


				if (runManager.CharacterSheet.HasAbilityUpgradeB)
					description += "\n\n<b>[" + UpgradeBName + "]</b> first use is free, -" + HIDDEN_STASH_COOLDOWN_REDUCTION + "s cooldown";
			}

			return description;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), GetStatusEffectsToDisplay()[0].Name);
	}

	protected override string GetUpgradeBShortDescription()
	{
		return string.Format (base.GetUpgradeBShortDescription (), HIDDEN_STASH_COOLDOWN_REDUCTION);
	}

	public override string UpgradeBDescription { get { return string.Format (base.UpgradeBDescription, HIDDEN_STASH_COOLDOWN_REDUCTION); } }

	public override int BaseCost
	{
		get
		{
			int cost = BASE_COST;

			// The cost drops to 0 only in game, with upgrade B, before any use this night. The
			// second use in a night costs 5.
			if (gameFlowManager.CurrentGameState == GameState.InGame && runManager.CharacterSheet.HasAbilityUpgradeB && usesThisNight == 0)
				cost = 0;

			return cost;
		}
	}
	
	public override float BaseCooldown
	{
		get
		{
			int cooldown = BASE_COOLDOWN;

			// With upgrade B the cooldown is 10 − 2 = 8 seconds.
			if (gameFlowManager.CurrentGameState == GameState.InGame && runManager.CharacterSheet.HasAbilityUpgradeB)
				cooldown -= HIDDEN_STASH_COOLDOWN_REDUCTION;

			return cooldown;
		}
	}

	private Color originalColor;
	/// <summary>
	/// White at half alpha.
	/// </summary>
	private Color invisibleColor = new Color (1, 1, 1, 0.5f);


	protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay ()
	{
		System.Collections.Generic.List<StatusEffect> effects = new System.Collections.Generic.List<StatusEffect> ();

		effects.Add (new ConfusedStatusEffect ());

		return effects;
	}

	private const float CONFUSION_DURATION = 4;
	private const int HIDDEN_STASH_COOLDOWN_REDUCTION = 2;
	private const int BASE_COOLDOWN = 10;
	private const int BASE_COST = 5;

	private TimedEvent mostRecentTimedEvent = null;
	private const int GUNPOWDER_SHOTS_ADDED = 1;

	private int additionalShotsAdded = 0;
	private int usesThisNight = 0;

	private const string PARTICLE_SYSTEM_REFERENCE = "VanishingPowderParticles";

	protected override void Cast ()
	{
		originalColor = playerUnit.GetMainColor ();
		playerUnit.SetMainColor (invisibleColor);

		// The particle system is moved to the player's position at the moment of the cast.
		GetParticleInstance().transform.position = playerUnit.transform.position;

		System.Collections.Generic.List<EnemyUnit> enemyUnits = levelManager.LivingEnemyUnits;

		for (int i = 0; i < enemyUnits.Count; i++)
		{
			EnemyUnit enemyUnit = enemyUnits[i];

			// Null entries in the living-enemy list are skipped.
			if (enemyUnit == null)
				continue;

			enemyUnit.TryAddStatusEffect (new ConfusedStatusEffect ());
		}

		// Recasting replaces the tracked event, so only the newest timer restores the player's
		// look. Earlier timers still fire but are ignored.
		mostRecentTimedEvent = gameEventsManager.AddTimedEvent (CONFUSION_DURATION);
		mostRecentTimedEvent.OnTimedEventEnded.AddListener (OnTimedEventEnded);

		// Each cast with upgrade A adds one shot and counts it, so that all the shots added can be
		// taken back together.
		if (runManager.CharacterSheet.HasAbilityUpgradeA)
		{
			additionalShotsAdded++;
			runManager.CharacterSheet.AddShotsPerBasicAttack (GUNPOWDER_SHOTS_ADDED);
		}

		// The night-complete listener is added only on the first use, so it is never subscribed
		// twice in one night.
		if (usesThisNight == 0)
			levelManager.OnNightComplete.AddListener (OnNightComplete);

		usesThisNight++;
	}

	private void OnNightComplete()
	{
		usesThisNight = 0;

		levelManager.OnNightComplete.RemoveListener (OnNightComplete);
	}

	private void OnTimedEventEnded (TimedEvent timed_event)
	{
		// This makes overlapping casts last until the last cast's timer ends.
		if (timed_event != mostRecentTimedEvent)
			return;

		mostRecentTimedEvent = null;
		playerUnit.SetMainColor (originalColor);

		if (runManager.CharacterSheet.HasAbilityUpgradeA)
		{
			runManager.CharacterSheet.AddShotsPerBasicAttack (-additionalShotsAdded);
			additionalShotsAdded = 0;
		}
	}

	protected GameObject GetParticleInstance()
	{
		return resourcesManager.GetParticleSystem (PARTICLE_SYSTEM_REFERENCE, true).gameObject;
	}
}
