/*
 * Defines four stationary or slow boss packs built on MenaceMegaBlobPack. Each boss takes a tuned
 * health, speed, height offset, weight and colour, gets its own animator and 100 collision damage.
 * Mukagoo keeps the base OnDamageTaken and tunes its spawn values. The other three clear
 * OnDamageTaken and instead run a timed event chain. Each event carries the boss, and when it ends
 * it spawns units and schedules the next event. The chain stops once the boss is dead or no longer
 * attached. Spawned units appear on the boss and jump to a point on the far side of the player,
 * and they get collisions back only when they land.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Its spawn tuning values (0.25 s gap, elite probability 1, 3 to 4 spawns per hit) are read by
/// MenaceMegaBlobPack.
/// </summary>
public class MukagooPack : MenaceMegaBlobPack
{
	public override TalentRarity Rarity => TalentRarity.Mythic;

	public override int BossEnemyHealthOverride => 1400;

	public override string RepresentativeTalentIcon => "Mukagoo";

	public override float BossEnemyMovementSpeedOverride => 0;
	public override float BossEnemyAdditionalHeightOffset => 1f;

	public override float BossMaximumWeight => 2f;
	public override Color BossOverrideColor => new Color (1f, 0.42f, 0.28f, 1f);

	protected override float minTimeBetweenSpawns => 0.25f;

	protected override float eliteProbability => 1f;

	protected override int minimumSpawnsPerHit => 3;

	protected override int maximumSpawnsPerHit => 4;

	protected override bool RequiresAdditionalPacks => false;

	protected override List<string> GetEnemiesToSpawnPool ()
	{
		return new List<string> { "Lil' Blob", "Mega Blob", "Omegoo"};
	}

	protected override void OnEnemySpawned (EnemyUnit enemy)
	{
		// The animator is assigned after the base setup, so it replaces any controller that setup
		// leaves on the unit.
		base.OnEnemySpawned (enemy);
		enemy.Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController ("Mukagoo");
		enemy.CollisionDamageOverride = 100;
	}
}

/// <summary>
/// Every 4.5 s, while the boss lives, throws one random unit toward each entry of spawnDirections.
/// Its spawn logic is this timer chain, because OnDamageTaken does nothing here.
/// </summary>
public class PumpkanoPack : MenaceMegaBlobPack
{
	public override TalentRarity Rarity => TalentRarity.Mythic;
	public override int BossEnemyHealthOverride => 1600;
	public override string RepresentativeTalentIcon => "Pumpkano";
	public override float BossEnemyMovementSpeedOverride => 0.25f;
	public override float BossEnemyAdditionalHeightOffset => 1.25f;
	public override float BossMaximumWeight => 2f;
	public override Color BossOverrideColor => new Color (1f, 0.42f, 0.28f, 1f);
	protected override bool RequiresAdditionalPacks => false;

	const float TIME_BETWEEN_SPAWNS = 4.5f;

	List<string> possibleEnemies;
	List<Direction> spawnDirections;

	public PumpkanoPack ()
	{
		possibleEnemies = new List<string> { "Tronk", "Lorge", "Omegoo", "Mega Blob" };
		// West is left out, so each timer tick spawns exactly three units, one for each remaining
		// lane.
		spawnDirections = new List<Direction> { Direction.North, Direction.South, Direction.East };
	}

	protected override void OnEnemySpawned (EnemyUnit enemy)
	{
		base.OnEnemySpawned (enemy);
		enemy.Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController ("Pumpkano");
		enemy.CollisionDamageOverride = 100;
		// Starts the timer chain; the first throw comes 4.5 s after the boss spawns.
		AddTimedEvent (enemy);
	}

	/// <summary>
	/// The boss is stored as the event's first associated object, and OnTimedEventEnded reads it
	/// back from there.
	/// </summary>
	void AddTimedEvent (EnemyUnit enemy)
	{
		TimedEvent timed_event = gameEventsManager.AddTimedEvent (TIME_BETWEEN_SPAWNS);
		timed_event.AssociatedObjects.Add (enemy);
		timed_event.OnTimedEventEnded.AddListener (OnTimedEventEnded);
	}

	void OnTimedEventEnded (TimedEvent timed_event)
	{
		// No new event is scheduled on this path, which ends the chain.
		if (timed_event.AssociatedObjects.Count <= 0 || timed_event.AssociatedObjects[0] == null)
		{
			return;
		}

		EnemyUnit boss_enemy = (EnemyUnit) timed_event.AssociatedObjects[0];

		if (boss_enemy.Dead)
		{
			return;
		}

		CreateRandomEnemy (boss_enemy);

		AddTimedEvent (boss_enemy);
	}

	/// <summary>
	/// exclude_current_lane has no effect in this class; all three spawnDirections are always used.
	/// </summary>
	void CreateRandomEnemy (EnemyUnit boss_enemy, bool exclude_current_lane = true)
	{
		if (boss_enemy == null)
		{
			return;
		}

		for (int i = 0; i < spawnDirections.Count; i++)
		{
			string enemy_reference = possibleEnemies[UnityEngine.Random.Range (0, possibleEnemies.Count)];
			EnemyUnit enemy_to_spawn = levelManager.AllEnemyPrefabs.FirstOrDefault (e => e.ReferenceName == enemy_reference);
			Direction move_direction = spawnDirections[i];
			Spawnpoint enemy_spawn_point = levelManager.Spawnpoints.FirstOrDefault (s => s.FaceDirection == move_direction);
			EnemyUnit enemy_spawn = levelManager.SpawnEnemyAtSpawnPoint (enemy_to_spawn, enemy_spawn_point, EliteTraitType.Random);
			// The unit is spawned through the lane's spawn point, then moved onto the boss so its
			// jump starts from the boss.
			enemy_spawn.transform.position = boss_enemy.transform.position;
			// Collisions and the particle status stay on only in flight; the jump's onComplete
			// turns them off again.
			enemy_spawn.IgnoreCollision = true;
			enemy_spawn.SetParticleStatus (true);

			float min_side_distance = 3.5f;
			// East lands farther out: up to 7.5 units, against 5.5 for the other lanes.
			float max_side_distance = move_direction == Direction.East ?
				7.5f : 5.5f;

			Vector3 player_position = runManager.PlayerFlooredPosition;

			// The unit lands on the side of the player opposite its travel direction, so it walks
			// back toward the player. Example: a North unit with a random distance of 4 lands at
			// player + 4 × the vector for the direction opposite North.
			Vector3 spawn_point = player_position + ( (Vector3) ( InputManager.DirectionVectors[InputManager.GetOppositeDirection (move_direction)] * UnityEngine.Random.Range (min_side_distance, max_side_distance) ) );

			float duration = UnityEngine.Random.Range (2.5f, 3.5f);

			// Jump height 5, a single hop, lasting 2.5 to 3.5 s. On landing the unit records the
			// landing spot as its default position and then faces its lane.
			enemy_spawn.transform.DOJump (spawn_point, 5f, 1, duration).onComplete += delegate
			{
				enemy_spawn.UpdateDefaultPosition ();
				enemy_spawn.SetFacingDirection (move_direction);
				enemy_spawn.UpdateBobDirection ();
				enemy_spawn.IgnoreCollision = false;
				enemy_spawn.SetParticleStatus (false);


			};
		}
	}

	protected override void OnDamageTaken (Attack attack)
	{
	}
}

/// <summary>
/// A fixed boss that is lowered on a web to a point behind the player. After landing it throws one
/// unit every 0.25 s, and on death it throws 50 more.
/// </summary>
public class TheNestPack : MenaceMegaBlobPack
{
	public override TalentRarity Rarity => TalentRarity.Mythic;
	public override int BossEnemyHealthOverride => 1500;
	public override string RepresentativeTalentIcon => "TheNest";
	public override float BossEnemyMovementSpeedOverride => 0;
	public override float BossEnemyAdditionalHeightOffset => 0.5f;
	public override float BossMaximumWeight => 100f;
	public override Color BossOverrideColor => new Color (1f, 0.42f, 0.28f, 1f);
	protected override bool RequiresAdditionalPacks => false;

	const float TIME_BETWEEN_SPAWNS = 0.25f;
	const string WEB_PREFAB_REFERENCE = "Web";

	/// <summary>
	/// This is shared across all spawns. It is passed as a forbidden direction so that consecutive
	/// spawns avoid the lane just used. None is the starting value.
	/// </summary>
	Direction previousDirection = Direction.None;
	public GameObject WebPrefab => resourcesManager.GetAbilityPrefab (WEB_PREFAB_REFERENCE);

	protected override void OnEnemySpawned (EnemyUnit enemy)
	{
		base.OnEnemySpawned (enemy);
		enemy.CanStickToAttack = false;
		enemy.Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController ("TheNest");

		// The distance is player range + 1.5, capped at 5. Example: range 2 gives 3.5, and range 4
		// gives 5 (5.5 capped). It is applied opposite the boss's travel direction.
		Vector3 offset_point = (Vector3) ( InputManager.DirectionVectors[InputManager.GetOppositeDirection (enemy.CurrentTravelDirection)] * Mathf.Min(runManager.CharacterSheet.Range + 1.5f, 5f) );
		Vector3 height_offset = Vector3.up * 10;
		Vector3 additional_height_offset = Vector3.up * BossEnemyAdditionalHeightOffset;
		Vector3 target_spawn_point = runManager.PlayerFlooredPosition + offset_point + additional_height_offset;
		Vector3 height_spawn_point = target_spawn_point + height_offset;

		// The boss starts 10 units above its target and descends over 1.5 s. SetMovementOverride
		// hands its motion to that tween.
		enemy.transform.position = height_spawn_point;

		Tween move_tween = enemy.transform.DOMove (target_spawn_point, 1.5f);
		enemy.IgnoreCollision = true;
		enemy.SetParticleStatus (true);
		enemy.SetMovementOverride (move_tween);
		enemy.CollisionDamageOverride = 100;

		// The web line stays anchored at the starting height and follows the boss. It is destroyed
		// when the boss lands.
		var chain_renderer = UnityEngine.Object.Instantiate (WebPrefab);
		var chain_line_renderer_utility = chain_renderer.GetComponent<LineRendererUtility> ();
		chain_line_renderer_utility.TargetEnemy = enemy;
		chain_line_renderer_utility.AnchorPosition = height_spawn_point;

		move_tween.onComplete += delegate
		{
			// The height offset is removed while the default position is recorded and then put
			// back, so the stored position ignores the extra 0.5.
			enemy.transform.position -= additional_height_offset;
			enemy.UpdateDefaultPosition ();
			enemy.transform.position += additional_height_offset;
			enemy.IgnoreCollision = false;
			enemy.SetParticleStatus (false);
			// HardMovementSpeedOverride is set to 0 so the boss stays where it landed.
			enemy.HardMovementSpeedOverride = 0f;
			UnityEngine.Object.Destroy (chain_line_renderer_utility.gameObject);
			// Spawning starts only after landing, not when the boss first appears.
			AddTimedEvent (enemy);
		};

		enemy.OnUnitDied.AddListener (OnBossDied);
	}

	void OnBossDied (Unit unit)
	{
		EnemyUnit boss_enemy = unit as EnemyUnit;

		if (boss_enemy == null)
		{
			return;
		}

		// With exclude_current_lane set to false, West becomes allowed for the 50 death spawns.
		for (int i = 0; i < 50; i++)
		{
			CreateRandomEnemy (boss_enemy, false);
		}
	}

	void AddTimedEvent (EnemyUnit enemy)
	{
		TimedEvent timed_event = gameEventsManager.AddTimedEvent (TIME_BETWEEN_SPAWNS);
		timed_event.AssociatedObjects.Add (enemy);
		timed_event.OnTimedEventEnded.AddListener (OnTimedEventEnded);
	}

	void OnTimedEventEnded (TimedEvent timed_event)
	{
		if (timed_event.AssociatedObjects.Count <= 0 || timed_event.AssociatedObjects[0] == null)
		{
			return;
		}

		EnemyUnit boss_enemy = (EnemyUnit) timed_event.AssociatedObjects[0];

		if (boss_enemy.Dead)
		{
			return;
		}

		CreateRandomEnemy (boss_enemy);

		AddTimedEvent (boss_enemy);
	}

	void CreateRandomEnemy (EnemyUnit boss_enemy, bool exclude_current_lane = true)
	{
		if (boss_enemy == null)
		{
			return;
		}

		// Fly has a 75% chance, Queen 25%. Queens get a random elite trait and Flies are Speedy.
		string enemy_reference = UnityEngine.Random.value < .75f ? "Fly" : "Queen";
		EnemyUnit enemy_to_spawn = levelManager.AllEnemyPrefabs.FirstOrDefault (e => e.ReferenceName == enemy_reference);

		List<Direction> forbidden_directions = new List<Direction> { previousDirection };

		if (exclude_current_lane)
		{
			// West is forbidden for timed spawns unless the caller passes exclude_current_lane as
			// false.
			forbidden_directions.Add (Direction.West);
		}

		Direction random_direction = InputManager.GetRandomDirection (forbidden_directions);
		previousDirection = random_direction;
		Spawnpoint enemy_spawn_point = levelManager.Spawnpoints.FirstOrDefault (s => s.FaceDirection == random_direction);
		EnemyUnit enemy_spawn = levelManager.SpawnEnemyAtSpawnPoint (enemy_to_spawn, enemy_spawn_point, enemy_reference == "Queen" ? EliteTraitType.Random : EliteTraitType.Speedy);
		enemy_spawn.transform.position = boss_enemy.transform.position;
		enemy_spawn.IgnoreCollision = true;
		enemy_spawn.SetParticleStatus (true);

		float min_side_distance = 3.5f;
		// previousDirection was just set to random_direction, so this checks the current lane.
		float max_side_distance = previousDirection == Direction.East ?
			7.5f : 5.5f;

		Vector3 player_position = runManager.PlayerFlooredPosition;

		Vector3 spawn_point = player_position + ( (Vector3) ( InputManager.DirectionVectors[InputManager.GetOppositeDirection (random_direction)] * UnityEngine.Random.Range (min_side_distance, max_side_distance) ) );

		float duration = UnityEngine.Random.Range (1.5f, 2.5f);

		// Jump height 1 over 1.5 to 2.5 s, which is lower and faster than Pumpkano's throw.
		enemy_spawn.transform.DOJump (spawn_point, 1f, 1, duration).onComplete += delegate
		{
			enemy_spawn.UpdateDefaultPosition ();
			enemy_spawn.SetFacingDirection (random_direction);
			enemy_spawn.UpdateBobDirection ();
			enemy_spawn.IgnoreCollision = false;
			enemy_spawn.SetParticleStatus (false);

		};
	}

	protected override void OnDamageTaken (Attack attack)
	{
	}
}

/// <summary>
/// Moves at 0.75. Every 1.5 s it throws two units, each 25% "Dr. Bones" and otherwise "Skelebob",
/// and on death it throws 10 more.
/// </summary>
public class UnderlordPack : MenaceMegaBlobPack
{
	public override TalentRarity Rarity => TalentRarity.Mythic;
	public override int BossEnemyHealthOverride => 1100;
	public override string RepresentativeTalentIcon => "Underlord";
	public override float BossEnemyMovementSpeedOverride => 0.75f;
	public override float BossEnemyAdditionalHeightOffset => 0.5f;
	public override float BossMaximumWeight => 0.5f;
	public override Color BossOverrideColor => new Color (1f, 0.42f, 0.28f, 1f);
	protected override bool RequiresAdditionalPacks => false;

	const float TIME_BETWEEN_SPAWNS = 1.5f;

	/// <summary>
	/// This holds the last lane used. It is forbidden on the next spawn, so the two units in one
	/// tick are not given the same direction as forbidden.
	/// </summary>
	Direction previousDirection = Direction.None;

	protected override void OnEnemySpawned (EnemyUnit enemy)
	{
		base.OnEnemySpawned (enemy);
		enemy.Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController ("Underlord");
		enemy.CollisionDamageOverride = 100;
		AddTimedEvent (enemy);
		enemy.OnUnitDied.AddListener (OnBossDied);
	}

	void OnBossDied (Unit unit)
	{
		EnemyUnit boss_enemy = unit as EnemyUnit;

		if (boss_enemy == null)
		{
			return;
		}

		// These 10 death spawns may use West, because exclude_current_lane is false.
		for (int i = 0; i < 10; i++)
		{
			CreateRandomEnemy (boss_enemy, false);
		}
	}

	void AddTimedEvent (EnemyUnit enemy)
	{
		TimedEvent timed_event = gameEventsManager.AddTimedEvent (TIME_BETWEEN_SPAWNS);
		timed_event.AssociatedObjects.Add (enemy);
		timed_event.OnTimedEventEnded.AddListener (OnTimedEventEnded);
	}

	void OnTimedEventEnded (TimedEvent timed_event)
	{
		if (timed_event.AssociatedObjects.Count <= 0 || timed_event.AssociatedObjects[0] == null)
		{
			return;
		}

		EnemyUnit boss_enemy = (EnemyUnit) timed_event.AssociatedObjects[0];

		if (boss_enemy.Dead)
		{
			return;
		}

		for (int i = 0; i < 2; i++)
		{
			CreateRandomEnemy (boss_enemy);
		}

		AddTimedEvent (boss_enemy);
	}

	void CreateRandomEnemy (EnemyUnit boss_enemy, bool exclude_current_lane = true)
	{
		if (boss_enemy == null)
		{
			return;
		}

		string enemy_reference = UnityEngine.Random.value < .25f ? "Dr. Bones" : "Skelebob";
		EnemyUnit enemy_to_spawn = levelManager.AllEnemyPrefabs.FirstOrDefault (e => e.ReferenceName == enemy_reference);

		List<Direction> forbidden_directions = new List<Direction> { previousDirection };

		if (exclude_current_lane)
		{
			forbidden_directions.Add (Direction.West);
		}

		Direction random_direction = InputManager.GetRandomDirection (forbidden_directions);
		previousDirection = random_direction;
		Spawnpoint enemy_spawn_point = levelManager.Spawnpoints.FirstOrDefault (s => s.FaceDirection == random_direction);
		EnemyUnit enemy_spawn = levelManager.SpawnEnemyAtSpawnPoint (enemy_to_spawn, enemy_spawn_point, EliteTraitType.Random);
		enemy_spawn.transform.position = boss_enemy.transform.position;
		enemy_spawn.IgnoreCollision = true;
		enemy_spawn.SetParticleStatus (true);

		float min_side_distance = 3.5f;
		float max_side_distance = previousDirection == Direction.East ?
			7.5f : 5.5f;

		Vector3 player_position = runManager.PlayerFlooredPosition;

		Vector3 spawn_point = player_position + ( (Vector3) ( InputManager.DirectionVectors[InputManager.GetOppositeDirection (random_direction)] * UnityEngine.Random.Range (min_side_distance, max_side_distance) ) );

		float duration = UnityEngine.Random.Range (1f, 3f);

		// The jump tween is kept so that onComplete is attached to the jump and not to the
		// rotation.
		Tween jump_tween = enemy_spawn.transform.DOJump (spawn_point, 1f, 1, duration);
		// FastBeyond360 lets the unit spin a full 720° about Z instead of taking the shortest
		// path. It finishes at 75% of the jump time.
		enemy_spawn.transform.DORotate(new Vector3(0, 0, 360 * 2), duration * 0.75f, RotateMode.FastBeyond360);

		jump_tween.onComplete += delegate
		{
			enemy_spawn.UpdateDefaultPosition ();
			enemy_spawn.SetFacingDirection (random_direction);
			enemy_spawn.UpdateBobDirection ();
			enemy_spawn.IgnoreCollision = false;
			enemy_spawn.SetParticleStatus (false);

		};
	}

	protected override void OnDamageTaken (Attack attack)
	{
	}
}
