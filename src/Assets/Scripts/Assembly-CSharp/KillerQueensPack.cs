/*
 * Sends four Queens at spawn offset 0, one down each cardinal lane. Every enemy this pack spawns
 * gets a near-unbreakable shield hit count, weight 10 and a 10-second life. Each spawn registers
 * its own timed event that holds the enemy as its first associated object, and when the event ends
 * the enemy dies if it is still there.
 */
using System.Collections.Generic;
public class KillerQueensPack : EnemyPack
{
	private const float DURATION = 10f;

	/// <summary>
	/// Fills the base description's placeholder with the 10-second lifetime.
	/// </summary>
	public override string Description => string.Format(base.Description, 10f);

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string RepresentativeTalentIcon => "Assault";

	protected override bool RequiresAdditionalPacks => true;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> list = new List<EnemyWaveParticipent>();
		list.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Queen",
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.North,
			HeightOffset = 0f,
			EliteTrait = EliteTraitType.None
		});
		list.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Queen",
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.South,
			HeightOffset = 0f,
			EliteTrait = EliteTraitType.None
		});
		list.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Queen",
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.East,
			HeightOffset = 0f,
			EliteTrait = EliteTraitType.None
		});
		list.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Queen",
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.West,
			HeightOffset = 0f,
			EliteTrait = EliteTraitType.None
		});
		return list;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		enemy.HitsToShieldOverride = 999999;
		enemy.RefreshStats();
		enemy.WeightOverride = 10f;
		// Each enemy gets its own event, so each Queen's 10 seconds count from its own spawn.
		TimedEvent timedEvent = gameEventsManager.AddTimedEvent(10f);
		timedEvent.AssociatedObjects.Add(enemy);
		timedEvent.OnTimedEventEnded.AddListener(OnTimedEventEnded);
	}

	private void OnTimedEventEnded(TimedEvent timed_event)
	{
		// The kill is skipped if the associated object is null by the time the event ends.
		if (!(timed_event.AssociatedObjects[0] == null))
		{
			((EnemyUnit)timed_event.AssociatedObjects[0]).Die(false);
		}
	}
}
