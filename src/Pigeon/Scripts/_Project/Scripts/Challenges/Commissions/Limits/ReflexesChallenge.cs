/*
 * Builds a one-night ninja trial in which the player is blinded and has ammo disabled. Taking
 * damage or killing an enemy ends the run through TryFailRun while a run is in progress.
 * ApplyRunSettings sets a 60-unit night with a testing enemy of Monch and the Speedy trait, spawns
 * one enemy at a time and grows the count through two timed events. ApplyLoadoutSettings hooks
 * ability gains so MasterAssassin gets a fixed projectile speed and a much lower cooldown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReflexesChallenge : ChallengeData
{
	private const float NIGHT_DURATION = 60;
	private const float COOLDOWN_MODIFIER = 0.95f;
	private const int NIGHTS_TO_SURVIVE = 1;
	
	public override string ClassReference => nameof(NinjaClass);
	public override string IconReference => "MasterAssassin";
	public override string SkinReference => typeof(CyberSkin).ToString();
	public override int MasteryCompletionRequirement => 15;
	protected override List<string> GetPositiveLines()
	{
		List<string> base_lines = base.GetPositiveLines();
		// Shows NIGHT_DURATION plus 35, which is 95, in the first positive line.
		base_lines[0] = string.Format(base_lines[0], NIGHT_DURATION + 35);
		
		return base_lines;
	}
	
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new MasterAssassinAbility());
			return added_abilities;
		}
	}

	private GameEventsManager gameEventsManager;
	
	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();

		levelManager.NightsPerRunOverride = NIGHTS_TO_SURVIVE;
		
		levelManager.TestingEnemy = levelManager.LockedEnemies.FirstOrDefault(s => s.Enemy is Monch).Enemy;
		levelManager.TestingEliteTrait = EliteTraitType.Speedy;
		levelManager.CurrentEnemyBonusSpeedRatio = 1.1f;
		levelManager.TimePerDay = NIGHT_DURATION;
		
		levelManager.MinEnemiesToSpawn = 1;
		levelManager.MaxEnemiesToSpawn = 1;
		
		gameEventsManager = Manager.Get<GameEventsManager>();
		TimedEvent timed_event_1 = gameEventsManager.AddTimedEvent(20);
		TimedEvent timed_event_2 = gameEventsManager.AddTimedEvent(40);
		
		timed_event_1.OnTimedEventEnded.AddListener(OnTimedEventEnded);
		timed_event_2.OnTimedEventEnded.AddListener(OnTimedEventEnded);

		runManager.OnPlayerDamageTaken.AddListener(OnPlayerDamageTaken);
		levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
	}

	private void OnTimedEventEnded(TimedEvent timed_event)
	{
		// Both bounds rise together, so waves are 1 at the start, 2 after the first event and 3
		// after the second.
		levelManager.MinEnemiesToSpawn += 1;
		levelManager.MaxEnemiesToSpawn += 1;
	}
	
	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();
		
		runManager.OnAbilityGained.AddListener(OnAbilityGained);
		runManager.CharacterSheet.IsBlinded = true;
		runManager.CharacterSheet.AmmoDisabled = true;
	}

	private void OnPlayerDamageTaken()
	{
		TryFailRun();
	}
	private void OnEnemyKilled(Unit enemy)
	{
		TryFailRun();
	}

	private void TryFailRun()
	{
		// Damage or kills that arrive after the run has stopped are ignored here.
		if (!levelManager.RunInProgress)
		{
			return;
		}
		
		runManager.KillPlayer(true);
	}
	
	private void OnAbilityGained(Ability ability)
	{
		if (ability is not MasterAssassinAbility master_assassin)
		{
			return;
		}

		master_assassin.ProjectileSpeedOverride = 15;
		// Lowers the flat modifier by 95% of the cooldown: a Cooldown of 10 takes 9.5 off it.
		master_assassin.FlatCooldownModifier -= master_assassin.Cooldown * COOLDOWN_MODIFIER;
	}
}
