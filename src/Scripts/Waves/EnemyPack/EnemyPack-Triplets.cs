/*
 * Spawns three rounds of enemies, each round sending one enemy East and one enemy West at the same
 * time, for six in total. With the default interval of 1.5 seconds the rounds fall at 0, 1.5 and 3
 * seconds. The enemy type, speed ratio and interval are virtual so that subclasses can change
 * them.
 */
using System.Collections.Generic;
using System.Linq;

public class TripletsPack : EnemyPack
{
	protected const int LIL_BLOBS_TO_SPAWN = 3;

	private List<Direction> spawnDirections = new List<Direction> { Direction.East, Direction.West };

	public override string Description
	{
		// The description receives the round count and the localized Name of the prefab looked up
		// through EnemyName.
		get { return string.Format(base.Description, LIL_BLOBS_TO_SPAWN, GetEnemyUnit().Name); }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "SummonLilBlob"; }
	}

	protected EnemyUnit GetEnemyUnit()
	{
		// FirstOrDefault returns null when no prefab has this ReferenceName.
		return resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(p => p.ReferenceName == EnemyName);
	}

	protected virtual string EnemyName
	{
		get { return "Lil' Blob"; }
	}

	protected virtual float MovementSpeedRatio
	{
		get { return 1.1f; }
	}

	protected virtual float TimeBetweenSpawns
	{
		get { return 1.5f; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		for (int i = 0; i < LIL_BLOBS_TO_SPAWN; i++)
		{
			for (int j = 0; j < spawnDirections.Count; j++)
				participents.Add(new EnemyWaveParticipent { EnemyReference = EnemyName, SpawnTimeOffset = TimeBetweenSpawns * i, TravelDirection = spawnDirections[j], HeightOffset = 0f, EliteTrait = EliteTraitType.None });
		}

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		// A speed ratio of 1.1 makes each enemy move 10% faster than its BaseMovementSpeed.
		enemy.SoftMovementSpeedOverride = enemy.BaseMovementSpeed * MovementSpeedRatio;
	}
}
