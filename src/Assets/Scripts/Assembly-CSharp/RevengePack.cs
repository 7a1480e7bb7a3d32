/*
 * Spawns two speedy Lil' Blobs that escalate when they die. A dying Lil' Blob is replaced by a
 * Mega Blob, and a dying Mega Blob by an Omegoo. Each replacement appears at the spawnpoint facing
 * the dead unit's travel direction and keeps its elite trait. Every replacement also schedules a
 * 2.5-second timed event that attaches hate particles to it if it still exists.
 */
using UnityEngine;
public class RevengePack : EnemyPack
{
	private const int ENEMIES_TO_SPAWN = 2;

	private const float TIME_BETWEEN_SPAWNS = 1.5f;

	public override string Description => string.Format(base.Description, ENEMIES_TO_SPAWN);

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string RepresentativeTalentIcon => "TenaciousDemons";

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		Direction direction = Direction.None;
		for (int i = 0; i < ENEMIES_TO_SPAWN; i++)
		{
			// North, South and the previous pick are passed as exclusions, and on the first pass
			// the previous pick is None. The spawn offsets come out as 0 s and 1.5 s.
			System.Collections.Generic.List<Direction> excludedDirections = new System.Collections.Generic.List<Direction>();
			excludedDirections.Add(direction);
			excludedDirections.Add(Direction.North);
			excludedDirections.Add(Direction.South);
			Direction randomDirection = InputManager.GetRandomDirection(excludedDirections);
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = "Lil' Blob",
				SpawnTimeOffset = TIME_BETWEEN_SPAWNS * (float)i,
				TravelDirection = randomDirection,
				HeightOffset = 0f,
				EliteTrait = EliteTraitType.Speedy
			});
			direction = randomDirection;
		}
		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		enemy.OnUnitDied.AddListener(OnLilBlobDied);
	}

	private void OnLilBlobDied(Unit unit)
	{
		EnemyUnit enemyUnit = unit as EnemyUnit;
		// Only EnemyUnit deaths escalate. FirstOrDefault yields null when no prefab or spawnpoint
		// matches.
		if (!(enemyUnit is null))
		{
			EnemyUnit megaBlobPrefab = System.Linq.Enumerable.FirstOrDefault(levelManager.AllEnemyPrefabs, (EnemyUnit e) => e.ReferenceName == "Mega Blob");
			Spawnpoint spawnpointFacingDirection = System.Linq.Enumerable.FirstOrDefault(levelManager.Spawnpoints, (Spawnpoint s) => s.FaceDirection == enemyUnit.CurrentTravelDirection);
			EnemyUnit megaBlob = levelManager.SpawnEnemyAtSpawnPoint(megaBlobPrefab, spawnpointFacingDirection, enemyUnit.EliteTrait);
			// Only the Mega Blob gets a death listener, so the chain ends at Omegoo.
			megaBlob.OnUnitDied.AddListener(OnMegaBlobDied);
			megaBlob.SoftMovementSpeedOverride = 1f;
			ScheduleHateParticles(megaBlob);
		}
	}

	private void OnMegaBlobDied(Unit unit)
	{
		EnemyUnit enemyUnit = unit as EnemyUnit;
		if (!(enemyUnit is null))
		{
			EnemyUnit omegooPrefab = System.Linq.Enumerable.FirstOrDefault(levelManager.AllEnemyPrefabs, (EnemyUnit e) => e.ReferenceName == "Omegoo");
			Spawnpoint spawnpointFacingDirection = System.Linq.Enumerable.FirstOrDefault(levelManager.Spawnpoints, (Spawnpoint s) => s.FaceDirection == enemyUnit.CurrentTravelDirection);
			EnemyUnit omegoo = levelManager.SpawnEnemyAtSpawnPoint(omegooPrefab, spawnpointFacingDirection, enemyUnit.EliteTrait);
			omegoo.SoftMovementSpeedOverride = 0.75f;
			ScheduleHateParticles(omegoo);
		}
	}

	private void ScheduleHateParticles(EnemyUnit enemy)
	{
		TimedEvent timedEvent = gameEventsManager.AddTimedEvent(2.5f);
		timedEvent.AssociatedObjects.Add(enemy);
		timedEvent.OnTimedEventEnded.AddListener(ShowHateParticles);
	}

	private void ShowHateParticles(TimedEvent timed_event)
	{
		// The second check uses UnityEngine.Object's overloaded ==, which also treats a destroyed
		// unit as null. This keeps particles off a unit that died during the delay.
		if (!(timed_event.AssociatedObjects[0] == null) && !((Object)(EnemyUnit)timed_event.AssociatedObjects[0] == (Object)null))
		{
			EnemyUnit enemyUnit = (EnemyUnit)timed_event.AssociatedObjects[0];
			ParticleSystem particleSystem = resourcesManager.GetParticleSystem("HateParticles", true);
			particleSystem.transform.SetParent(enemyUnit.transform);
			particleSystem.transform.localScale = Vector3.one * TIME_BETWEEN_SPAWNS;
			// The particles are parented to the unit so they follow it, and sit 0.25 units below
			// its position.
			particleSystem.transform.position = enemyUnit.transform.position - Vector3.up * 0.25f;
		}
	}
}
