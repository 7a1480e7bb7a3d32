/*
 * Runs a repeating 3-second timer from activation. Each time it ends, the next timer is scheduled;
 * then, if combat is in progress and packs remain unspawned, one Fly tagged Hex is created in a
 * random direction.
 */
using System.Linq;

public class ImpurityHex : Hex
{
	private const float TIME_BETWEEN_FLIES = 3f;

	private const string ENEMY_REFERENCE = "Fly";

	public override string Description => string.Format(base.Description, 3f);

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeTalentIcon => "Envenom";

	public override void Activate()
	{
		base.Activate();
		GenerateNewTimedEvent();
	}

	private void OnTimedEventEnded(TimedEvent timed_event)
	{
		// Scheduled before the checks, so the chain continues through the early returns.
		GenerateNewTimedEvent();
		if (!tg.CombatInProgress)
		{
			return;
		}
		if (waveModeManager.AllPacksHaveBeenSpawned())
		{
			return;
		}
		EnemyUnit enemy = tg.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == "Fly");
		waveModeManager.CreateEnemyUnitInDirection(enemy, InputManager.GetRandomDirection(), EliteTraitType.None).AbilityTags.Add("Hex");
	}

	private void GenerateNewTimedEvent()
	{
		gameEventsManager.AddTimedEvent(3f).OnTimedEventEnded.AddListener(OnTimedEventEnded);
	}
}
