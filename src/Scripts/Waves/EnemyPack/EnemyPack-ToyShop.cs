/*
 * Sends eight enemies 0.5 seconds apart. Each enemy's type is drawn at random from the prefabs
 * whose ReferenceName appears in validEnemies, and each lane is drawn with the previous lane
 * passed to GetRandomDirection. Every spawned enemy is given a ShrinkStatusEffect and 1.75 times
 * its base movement speed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ToyShopPack : EnemyPack
{
	private const int ENEMIES_TO_SPAWN = 8;
	private const float TIME_BETWEEN_SPAWNS = 0.5f;

	/// <summary>
	/// A name on this list can only be drawn if levelManager.AllEnemyPrefabs contains a prefab with
	/// that ReferenceName.
	/// </summary>
	List<string> validEnemies = new List<string>() { "Googly", "Lorge", "Lil' Blob", "Crawley" };

	public override string Description
	{
		get { return string.Format(base.Description, ENEMIES_TO_SPAWN); }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "ShelfSpace"; }
	}

	protected override bool RequiresAdditionalPacks
	{
		get { return true; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		Direction last_direction = Direction.None;
		// This relies on CreateWave assigning levelManager before it calls
		// GenerateWaveParticipents.
		List<EnemyUnit> valid_enemies = levelManager.AllEnemyPrefabs.Where(e => validEnemies.Contains(e.ReferenceName)).ToList();
		for (int i = 0; i < ENEMIES_TO_SPAWN; i++)
		{
			Direction travel_direction = InputManager.GetRandomDirection(new List<Direction> { last_direction });
			// The integer form of Random.Range excludes its upper bound, so every index from 0 to
			// Count-1 can be drawn. With all four types present, each pick lands on any one of
			// them.
			participents.Add(new EnemyWaveParticipent { EnemyReference = valid_enemies[Random.Range(0, valid_enemies.Count)].ReferenceName, SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None });

			last_direction = travel_direction;
		}

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		enemy.TryAddStatusEffect(new ShrinkStatusEffect());
		// The speed is derived from BaseMovementSpeed rather than from the current override, so a
		// value set on the participant is replaced here.
		enemy.SoftMovementSpeedOverride = enemy.BaseMovementSpeed * 1.75f;
	}
}
