/*
 * Extends the four-Googly pack with Blessed elites that each die 13 seconds after spawning if
 * still alive, driven by one timed event per enemy.
 */
using System;

public class DivineWatchersPack : FourGooglyPack {

	private const float DEATH_TIME = 13f;

	public override string Description { get { return String.Format(base.Description, DEATH_TIME); } }
	public override TalentRarity Rarity { get { return TalentRarity.None; } }
	protected override bool RequiresAdditionalPacks { get { return true; } }
	public override EliteTraitType EliteTrait { get { return EliteTraitType.Blessed; } }

	protected override void OnEnemySpawned(EnemyUnit enemy) {
		base.OnEnemySpawned(enemy);
		enemy.HitsToShieldOverride = 999_999;
		enemy.RefreshStats();
		enemy.WeightOverride = 0.5f;
		// The enemy is stored as the event's first associated object, which is where
		// OnTimedEventEnded looks for it.
		TimedEvent timed_event = gameEventsManager.AddTimedEvent(DEATH_TIME);
		timed_event.AssociatedObjects.Add(enemy);
		timed_event.OnTimedEventEnded.AddListener(OnTimedEventEnded);
	}

	private void OnTimedEventEnded(TimedEvent timed_event) {
		// Skips an enemy object that is gone by the time the event ends.
		if (timed_event.AssociatedObjects[0] == null)
			return;
		EnemyUnit enemy = (EnemyUnit)timed_event.AssociatedObjects[0];
		if (enemy.Dead)
			return;
		enemy.Die(false);
	}
}
