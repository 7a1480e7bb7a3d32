/*
 * A mythic special orb that gives its orbital the talent's icon, an animator and a resized
 * collider, and emits novas on a repeating timer. Each timer carries the orbital as its associated
 * object. When the timer ends, a missing or dead orbital ends the chain; otherwise the next timer
 * is queued and, during combat, a nova fires at the orbital for orbital damage. Each nova hit on
 * an enemy applies a random negative status effect.
 */
using UnityEngine;

public class RoyalOrbTalent : SpecialOrbTalent
{
	private const float DEFAULT_TIME_BETWEEN_NOVAS = 8f;

	private const float TIME_BETWEEN_NOVAS_REDUCTION_PER_TALENT_PACKAGE = 0.75f;

	private StatisticsManager statisticsManager;

	private const float BASE_RADIUS = 4f;

	private const string PARTICLE_SYSTEM_REFERENCE = "OccultNovaParticles";

	public override string ReferenceName => "Royal Orb";

	public override string Description => "Gain a giant Royal Orb that Orbits you and creates a Nova that applies a random Status Effect every " + timeBetweenNovas.ToString() + " seconds (reduced by " + 0.75f.ToString() + " seconds per Talent Package Discovered)";

	protected override string SpecialOrbTag => "RoyalOrb";

	public override TalentRarity Rarity => TalentRarity.Mythic;

	private float timeBetweenNovas
	{
		get
		{
			if (runManager == null)
			{
				return 8f;
			}
			// Each discovered talent package shortens the interval by 0.75 seconds, so 4
			// discoveries give 8 - 3 = 5 seconds.
			return 8f - 0.75f * statisticsManager.RunTalentPackageDiscoveries;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), timeBetweenNovas, 0.75f);
	}

	protected override void InitialiseForGameState(GameState game_state)
	{
		base.InitialiseForGameState(game_state);
		if (game_state == GameState.InGame)
		{
			// Fetched only in the InGame state, while timeBetweenNovas falls back to 8 whenever
			// runManager is null.
			statisticsManager = Manager.Get<StatisticsManager>();
		}
	}

	protected override void AddSpecialToEffect(Attack orbital)
	{
		orbital.SetSprite(DisplayIcon);
		orbital.OverrideOriginalScale(0.5f);
		CircleCollider2D component = orbital.GetComponent<CircleCollider2D>();
		component.radius = 1f;
		component.offset = Vector2.down * 0.4f;
		orbital.gameObject.AddComponent<Animator>().runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController("RoyalOrb");
		CreateNovaTimedEvent(orbital);
	}

	private void CreateNovaTimedEvent(Attack attack)
	{
		TimedEvent timedEvent = qn.AddTimedEvent(timeBetweenNovas);
		timedEvent.AssociatedObjects.Add(attack);
		timedEvent.OnTimedEventEnded.AddListener(OnNovaTimedEventEnded);
	}

	private void OnNovaTimedEventEnded(TimedEvent timed_event)
	{
		Attack attack = timed_event.AssociatedObjects[0] as Attack;
		if (attack == null || attack.Dead)
		{
			return;
		}
		// The next timer is queued before the combat check, so the cycle keeps running between
		// combats and only the firing is skipped.
		CreateNovaTimedEvent(attack);
		if (levelManager.CombatInProgress)
		{
			CreateNova().Fire(attack.transform.position, Radius, ExpansionTime, runManager.CharacterSheet.OrbitalDamage);
		}
	}

	protected float Radius
	{
		get
		{
			if (runManager != null && runManager.CharacterSheet.HasNuclearOption)
			{
				// With the nuclear option the radius is 4 × 1.2 = 4.8.
				return BASE_RADIUS * 1.2f;
			}
			return BASE_RADIUS;
		}
	}

	protected float ExpansionTime => 0.5f;

	protected GameObject GetNovaInstance()
	{
		return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE).gameObject;
	}

	protected virtual Nova CreateNova()
	{
		GameObject novaInstance = GetNovaInstance();
		novaInstance.transform.position = playerUnit.transform.position;
		Nova nova = novaInstance.gameObject.AddComponent<Nova>();
		nova.IsAbility = false;
		nova.OnAttackCollided.AddListener(OnAttackHit);
		return nova;
	}

	private void OnAttackHit(Attack attack, Unit unit)
	{
		if (unit is EnemyUnit enemyUnit)
		{
			enemyUnit.TryAddStatusEffect(StatusEffect.GetRandomNegativeStatusEffect());
		}
	}
}
