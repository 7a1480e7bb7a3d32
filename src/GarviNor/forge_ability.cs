/*
 * Throws a randomly chosen throwing weapon in every direction. Once the player holds enough
 * throwing-weapon talents and abilities, two more volleys follow. The qualifying count is rebuilt
 * whenever a talent is learnt or an ability is gained, and the description shows progress toward
 * the threshold. InitialiseForMission must run before Cast, because it fetches the managers and
 * fills the weapon pool.
 */
using UnityEngine;

public class ForgeAbility : Ability
{
	public override string ReferenceName { get { return "Forge"; } }

	public override string Description
	{
		get
		{
			string description = "Throw a random Throwing Weapon in each direction, if you have at least " + ADDITIONAL_WEAPON_REQUIREMENT + " Throwing Weapon Talents/Abilities you throw another " + BONUS_WEAPONS_TO_THROW;

			// Progress is shown only when a run exists and is clamped to the requirement. For
			// example, 7 qualifying items still display "(5/5)".
			if (runManager != null)
				description += " (" + Mathf.Min (ADDITIONAL_WEAPON_REQUIREMENT, currentAdditionalWeaponCount) + "/" + ADDITIONAL_WEAPON_REQUIREMENT + ")";

			return description;
		}
	}

	protected override string GetLocalizedDescription()
	{
		string description = string.Format (base.GetLocalizedDescription (), ADDITIONAL_WEAPON_REQUIREMENT, BONUS_WEAPONS_TO_THROW);

		if (runManager != null)
			return description + " (" + Mathf.Min (ADDITIONAL_WEAPON_REQUIREMENT, currentAdditionalWeaponCount) + "/" + ADDITIONAL_WEAPON_REQUIREMENT + ")";

		return description;
	}

	protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
	{
		var elements = new System.Collections.Generic.List<GameplayElement> ();
		elements.Add (new ThrowingWeaponGameplayElement ());

		return elements;
	}

	public override int BaseCost { get { return 15; } }
	
	public override float BaseCooldown { get { return 20; } }

	private const int ADDITIONAL_WEAPON_REQUIREMENT = 5;
	private const int BONUS_WEAPONS_TO_THROW = 2;

	private int currentAdditionalWeaponCount = 0;
	private System.Collections.Generic.List<ThrowingWeaponTalent> throwingWeaponTalents = new System.Collections.Generic.List<ThrowingWeaponTalent> ();

	private TalentManager talentManager;

	private GameEventsManager eventsManager;

	protected override void InitialiseForMission()
	{
		base.InitialiseForMission();

		talentManager = Manager.Get<TalentManager> ();
		// Both subscriptions recount from scratch instead of incrementing, so the total always
		// matches the current talents and abilities.
		talentManager.OnTalentLearnt.AddListener ((talent) => { RefreshAdditionalWeapons (); });
		runManager.OnAbilityGained.AddListener ((ability) => { RefreshAdditionalWeapons (); });
		eventsManager = Manager.Get<GameEventsManager> ();

		// This is the pool that each direction picks from independently. The entries serve only to
		// call ExecuteWeaponThrow.
		throwingWeaponTalents.Add (new DaggersTalent ());
		throwingWeaponTalents.Add (new HammersTalent ());
		throwingWeaponTalents.Add (new ScythesTalent ());
		throwingWeaponTalents.Add (new SpearsTalent ());
		throwingWeaponTalents.Add (new FlailsTalent ());
		throwingWeaponTalents.Add (new ChainsawsTalent ());
		throwingWeaponTalents.Add (new KatanasTalent ());

		RefreshAdditionalWeapons ();
	}

	private void RefreshAdditionalWeapons ()
	{
		currentAdditionalWeaponCount = 0;
		
		for (int i = 0; i < talentManager.PurchasedTalents.Count; i++)
		{
			// A purchased talent counts once if any of its displayed gameplay elements is a
			// throwing weapon.
			if (talentManager.PurchasedTalents[i].GameplayElementsToDisplay().Exists ((e) => e is ThrowingWeaponGameplayElement))
				currentAdditionalWeaponCount++;
		}

		for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
		{
			// An ability counts once if its tags include "Throwing Weapon".
			if (runManager.CharacterSheet.AbilityList[i].AbilityTagsToAdd.Contains ("Throwing Weapon"))
				currentAdditionalWeaponCount++;
		}
	}

	protected override void Cast()
	{
		CreateThrowingWeapons ();

		// With the requirement met, the result is three volleys in all: one now, one at 0.5
		// seconds and one at 1 second.
		if (currentAdditionalWeaponCount >= ADDITIONAL_WEAPON_REQUIREMENT)
		{
			eventsManager.AddTimedEvent (0.5f).OnTimedEventEnded.AddListener ((timed_event) => { CreateThrowingWeapons (); });
			eventsManager.AddTimedEvent (1f).OnTimedEventEnded.AddListener ((timed_event) => { CreateThrowingWeapons (); });
		}
	}

	private void CreateThrowingWeapons ()
	{
		// The loop covers every Direction value below None. Random.Range with ints excludes its
		// upper bound, so any pool index can be chosen, and each direction rolls separately.
		for (int i = 0; i < ((int)Direction.None); i++)
		{
			throwingWeaponTalents[Random.Range (0, throwingWeaponTalents.Count)].ExecuteWeaponThrow ((Direction)i);
		}
	}
}
