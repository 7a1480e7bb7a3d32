/*
 * Sends six Busters at 1.5 second intervals and makes a hit Buster briefly ghostly and immune to
 * attacks. One cooldown is shared by the whole pack, so at most one Buster turns invincible per 3
 * seconds, each time for 2 seconds, ended by a timed event that clears the ghost effect and attack
 * immunity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhantomPack : EnemyPack {

	private const int BUSTERS_TO_SPAWN = 6;
	private const float TIME_BETWEEN_SPAWNS = 1.5f;
	
	private const float INVINCIBILITY_TIME = 2f;
	private const float INVINCIBILITY_COOLDOWN = 3f;
	private float lastInvincibilityTime = 0;

	public override string Description { get { return String.Format(base.Description, BUSTERS_TO_SPAWN, INVINCIBILITY_TIME); } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	public override string RepresentativeEnemyReference { get { return "Buster"; } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		Direction previous_direction = Direction.None;
		for (int i = 0; i < BUSTERS_TO_SPAWN; i++) {
			// North, South and the previous Buster's direction are passed as exclusions to the
			// random draw; spawn offsets run 0, 1.5 and so on up to 7.5 seconds.
			Direction random_direction = InputManager.GetRandomDirection(new List<Direction> () { previous_direction, Direction.North, Direction.South });
			enemy_wave_participents.Add(new EnemyWaveParticipent () { EnemyReference = "Buster", SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i, TravelDirection = random_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None });
			previous_direction = random_direction;
		}
		return enemy_wave_participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy) {
		base.OnEnemySpawned(enemy);
		enemy.OnDamageTakenFromAttack.AddListener(OnEnemyDamageTaken);
	}

	private void OnEnemyDamageTaken(Attack attack) {
		var hit_enemy = attack.MostRecentEnemyHit;
		// The cooldown runs from when invincibility starts, so after a 2 second spell ends there
		// is at least 1 more second before another.
		if (Time.time - lastInvincibilityTime < INVINCIBILITY_COOLDOWN)
			return;
		// Dead Busters are skipped without using the cooldown.
		if (hit_enemy.Dead)
			return;
		hit_enemy.SetGhostEffectEnabledState (true);
		hit_enemy.IgnoreAttacks = true;
		TimedEvent timed_event = gameEventsManager.AddTimedEvent(INVINCIBILITY_TIME);
		timed_event.AssociatedObjects.Add(hit_enemy);
		timed_event.OnTimedEventEnded.AddListener (OnInvincibilityEventEnded);
		lastInvincibilityTime = Time.time;
	}

	private void OnInvincibilityEventEnded(TimedEvent timed_event) {
		EnemyUnit enemy = (EnemyUnit)timed_event.AssociatedObjects[0];
		enemy.SetGhostEffectEnabledState (false);
		enemy.IgnoreAttacks = false;
	}
}
