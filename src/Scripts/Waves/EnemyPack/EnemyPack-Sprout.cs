/*
 * Spawns two Tronks 2 seconds apart. Each one starts small, weak and slow, then keeps growing for
 * as long as it lives. Growth is a chain of timed events: each event adds one step of scale to its
 * Tronk and schedules the next event 3 seconds later. These growth events are never added to the
 * base class's pending spawn list, so they do not delay AllSpawnsComplete.
 */
using System.Collections.Generic;

public class SproutPack : EnemyPack
{
	private const float TIME_BETWEEN_SIZE_INCREASES = 3f;
	private const float BASE_SCALE_MULTIPLIER = 0.35f;
	private const float SCALE_MULTIPLIER_PER_TICK = 0.25f;

	private const int TRONKS_TO_SPAWN = 2;
	private const float DELAY_BETWEEN_SPAWNS = 2f;

	public override string Description
	{
		get { return string.Format(base.Description, TRONKS_TO_SPAWN); }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeEnemyReference
	{
		get { return "Tronk"; }
	}

	protected override bool RequiresAdditionalPacks
	{
		get { return true; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		Direction last_direction = Direction.None;
		for (int i = 0; i < TRONKS_TO_SPAWN; i++)
		{
			Direction travel_direction = InputManager.GetRandomDirection(new List<Direction> { last_direction });
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Tronk", SpawnTimeOffset = DELAY_BETWEEN_SPAWNS * i, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None });

			last_direction = travel_direction;
		}

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		// Any enemy that is not a Tronk gets only the base behaviour and no growth chain.
		if (!(enemy is Tronk tronk)) 
			return;

		enemy.SetScaleMultiplier(BASE_SCALE_MULTIPLIER, 0.5f);
		enemy.SetBonusHealthRatio(-0.75f);
		enemy.SoftMovementSpeedOverride = 0.5f;
		enemy.NonBossMovementSpeedPerSecond = -0.25f;
		tronk.UpdateLeaves();

		GenerateSizeIncreaseTimedEvent(enemy);
	}

	/// <summary>
	/// The enemy is stored as the event's first associated object, and the handler reads it back
	/// from there.
	/// </summary>
	private void GenerateSizeIncreaseTimedEvent(EnemyUnit enemy)
	{
		TimedEvent timed_event = gameEventsManager.AddTimedEvent(TIME_BETWEEN_SIZE_INCREASES);
		timed_event.AssociatedObjects.Add(enemy);
		timed_event.OnTimedEventEnded.AddListener(OnSizeIncreaseTimedEventEnded);
	}

	/// <summary>
	/// Starting from 0.35, the scale reaches 0.6 at 3 seconds, 0.85 at 6 seconds and 1.1 at 9
	/// seconds, and so on without limit. The chain stops at the first tick that finds the enemy
	/// null or dead.
	/// </summary>
	private void OnSizeIncreaseTimedEventEnded(TimedEvent timed_event)
	{
		object enemy_held_in_event = timed_event.AssociatedObjects[0];
		if (enemy_held_in_event == null)
			return;

		EnemyUnit held_enemy = (EnemyUnit)enemy_held_in_event;
		if (held_enemy.Dead)
			return;

		held_enemy.SetScaleMultiplier(held_enemy.scaleMultiplier + SCALE_MULTIPLIER_PER_TICK, 0.5f);

		// Scheduling the next tick from inside the handler is what makes the growth repeat.
		GenerateSizeIncreaseTimedEvent(held_enemy);
	}
}
