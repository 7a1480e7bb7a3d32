/*
 * Schedules enemiesToSpawn copies of enemyToSpawn, with timeBetweenSpawns between them. The
 * default is five Tatties at 0, 1.5, 3, 4.5 and 6 seconds. Each lane is drawn with the previous
 * lane handed to GetRandomDirection. Every one of these values, plus the elite trait and a burrow
 * exit position, is virtual so a subclass can retune the pack.
 */
using System.Collections.Generic;
using System.Linq;

public class VerminPack : EnemyPack
{
	public override string Description
	{
		// The description receives the count and the localized Name of the prefab that matches
		// enemyToSpawn.
		get { return string.Format(base.Description, enemiesToSpawn, GetEnemyToSpawn().Name); }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeEnemyReference
	{
		get { return "Tatty"; }
	}

	protected virtual string enemyToSpawn
	{
		get { return "Tatty"; }
	}

	protected EnemyUnit GetEnemyToSpawn()
	{
		return resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemyToSpawn);
	}

	protected virtual EliteTraitType EliteTrait
	{
		get { return EliteTraitType.None; }
	}

	protected virtual int enemiesToSpawn
	{
		get { return 5; }
	}

	protected virtual float timeBetweenSpawns
	{
		get { return 1.5f; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		Direction last_direction = Direction.None;
		for (int i = 0; i < enemiesToSpawn; i++)
		{
			Direction travel_direction = InputManager.GetRandomDirection(new List<Direction> { last_direction });
			participents.Add(new EnemyWaveParticipent { EnemyReference = enemyToSpawn, SpawnTimeOffset = timeBetweenSpawns * i, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTrait });

			last_direction = travel_direction;
		}

		return participents;
	}

	/// <summary>
	/// This value is only used for spawned enemies that are Gulf instances.
	/// </summary>
	protected virtual float exitPostionOverride
	{
		get { return 3f; }
	}
	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		// Only Gulf instances receive the burrow overrides, and every other enemy gets just the
		// base behaviour.
		if (!(enemy is Gulf gulf)) 
			return;

		gulf.MaximumDistanceFromPlayerForBurrowOverride = 100f;
		gulf.BurrowExitPositionOverride = exitPostionOverride;
	}

}
