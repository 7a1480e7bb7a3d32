/*
 * Base class for a wave pack. A subclass describes its enemies as a list of participants, and
 * CreateWave turns each participant into a delayed timed event. When an event fires,
 * OnSpawnEnemyEventEnded spawns the enemy, applies the participant's settings and then calls the
 * virtual OnEnemySpawned hook for pack-specific changes. The pack tracks its outstanding spawn
 * events so that it can report when spawning, and later the whole pack, is finished. Experience
 * and combo rewards are split evenly across every participant scheduled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

public abstract class EnemyPack
{
	private Sprite enemyPackIcon;
	/// <summary>
	/// These managers are assigned in CreateWave, so members that use levelManager or
	/// gameEventsManager expect CreateWave to have run first.
	/// </summary>
	protected GameEventsManager gameEventsManager;
	protected RunManager runManager;
	protected ResourcesManager resourcesManager;
	protected LevelManager levelManager;
	protected WavesModeManager waveModeManager;

	/// <summary>
	/// OnSpawnsComplete fires once, when the last pending spawn event resolves, and its listeners
	/// are removed straight afterwards.
	/// </summary>
	public UnityEvent OnSpawnsComplete = new UnityEvent();
	public UnityEvent<EnemyUnit> OnEnemySpawnComplete = new UnityEvent<EnemyUnit>();

	/// <summary>
	/// Holds the timed spawn events that have not fired yet. CreateWave adds to it and
	/// OnSpawnEnemyEventEnded removes from it.
	/// </summary>
	private List<TimedEvent> pendingTimedEvents = new List<TimedEvent>();

	protected int comboPointsPerParticipent;
	protected float experiencePerParticipent;
	protected float flatExperiencePerParticipent;

	/// <summary>
	/// CreateWave increments this for each scheduled spawn and then uses it as the divisor for the
	/// reward pools.
	/// </summary>
	public int mostRecentParticipentCount = 0;

	/// <summary>
	/// When set, this lane overrides the participant's lane for the next single spawn only, because
	/// the spawn handler resets it to None.
	/// </summary>
	public Direction ForcedDirection = Direction.None;

	public abstract TalentRarity Rarity { get; }
	public abstract List<EnemyWaveParticipent> GenerateWaveParticipents();

	/// <summary>
	/// For example, "ToxicRelationshipPack" becomes "ToxicRelationship", giving the keys
	/// "EnemyPack-ToxicRelationship-Name" and "EnemyPack-ToxicRelationship-Description".
	/// </summary>
	protected virtual string Reference => GetType().Name.Replace("Pack", "");
	protected virtual string LocalizationReference => Reference;

	public string Name => Manager.Get<LocalizationManager>().GetLocalizedValue($"EnemyPack-{LocalizationReference}-Name");

	public virtual string Description => Manager.Get<LocalizationManager>().GetLocalizedValue($"EnemyPack-{LocalizationReference}-Description");

	public virtual string RepresentativeEnemyReference => "";
	public virtual string RepresentativeTalentIcon => "";
	public bool GetRequiresAdditionalPacks => RequiresAdditionalPacks;

	protected virtual bool RequiresAdditionalPacks => false;
	/// <summary>
	/// Packs that do not require additional packs can always appear. The others also need the waves
	/// manager's AdditionalPacksCanAppear flag to be set.
	/// </summary>
	public bool CanEverAppear()
	{
		if (waveModeManager == null)
			waveModeManager = Manager.Get<WavesModeManager>();

		return !RequiresAdditionalPacks || waveModeManager.AdditionalPacksCanAppear;
	}	
	public virtual bool EnemyPackCanAppearAtIndex(int index)
	{
		return true;
	}

	/// <summary>
	/// The icon is built once and then cached. The code tries a talent icon first, then an ability
	/// icon with the same name, and finally the sprite on the representative enemy's
	/// SpriteRenderer.
	/// </summary>
	public Sprite EnemyPackIcon
	{
		get
		{
			if (enemyPackIcon == null)
			{
				if (resourcesManager == null)
					resourcesManager = Manager.Get<ResourcesManager>();

				if (!string.IsNullOrEmpty(RepresentativeTalentIcon))
				{
					enemyPackIcon = resourcesManager.GetTalentIcon(RepresentativeTalentIcon);
					if (enemyPackIcon == null)
						enemyPackIcon = resourcesManager.GetAbilityIcon(RepresentativeTalentIcon);
				}

				if (enemyPackIcon == null && !string.IsNullOrEmpty(RepresentativeEnemyReference))
				{
					if (levelManager == null)
						levelManager = Manager.Get<LevelManager>();

					EnemyUnit representative_enemy = resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == RepresentativeEnemyReference);
					enemyPackIcon = representative_enemy.GetComponent<SpriteRenderer>().sprite;
				}
			}

			return enemyPackIcon;
		}
	}

	public virtual bool CanBeCompleted
	{
		// A pack counts as done only when nothing is left to spawn and every living enemy carries
		// the "Hex" ability tag.
		get { return pendingTimedEvents.Count <= 0 && !levelManager.LivingEnemyUnits.Exists(e => !e.AbilityTags.Contains("Hex")); }
	}

	public bool AllSpawnsComplete
	{
		get { return pendingTimedEvents.Count == 0; }
	}

	/// <summary>
	/// Returns 2 when the run has glitched and this is the first pack spawned this wave, and 1
	/// otherwise. Any value above 1 makes CreateWave schedule the whole participant list again.
	/// </summary>
	public int GetSpawnCount()
	{
		int spawn_count = 1;
		if (waveModeManager.HasGlitched && waveModeManager.PacksSpawnedThisWave == 0)
			spawn_count++;

		return spawn_count;
	}

	private const float SPAWN_DELAY_BETWEEN_SPAWN = 2.5f;

	public virtual void CreateWave()
	{
		levelManager = Manager.Get<LevelManager>();
		gameEventsManager = Manager.Get<GameEventsManager>();
		waveModeManager = Manager.Get<WavesModeManager>();
		resourcesManager = Manager.Get<ResourcesManager>();
		runManager = Manager.Get<RunManager>();

		List<EnemyWaveParticipent> participents = GenerateWaveParticipents();

		int spawn_count = GetSpawnCount();

		float last_participent_spawn_time = 0f;

		for (int i = 0; i < spawn_count; i++)
		{
			// Each extra copy starts after the latest participant offset seen so far, plus 2.5
			// seconds per copy index. For offsets 0, 1, 1 and 2, copy 0 starts at 0 and copy 1
			// starts at 2 + 2.5 = 4.5 seconds.
			float spawn_time = (last_participent_spawn_time + (i * SPAWN_DELAY_BETWEEN_SPAWN));

			for (int j = 0; j < participents.Count; j++)
			{
				EnemyWaveParticipent participent = participents[j];
				float participent_spawn_time = participent.SpawnTimeOffset;

				// This tracks the largest offset across every participant seen so far.
				if (last_participent_spawn_time < participent_spawn_time)
					last_participent_spawn_time = participent_spawn_time;

				TimedEvent timed_event = gameEventsManager.AddTimedEvent(spawn_time + participent_spawn_time);
				timed_event.AssociatedObjects.Add(participent);
				timed_event.OnTimedEventEnded.AddListener(OnSpawnEnemyEventEnded);

				pendingTimedEvents.Add(timed_event);

				mostRecentParticipentCount++;
			}
		}

		// Math.Max keeps the divisor at least 1, so a pack with no participants does not divide by
		// zero.
		experiencePerParticipent = waveModeManager.GetExperiencePoolForPerEnemyPack(this) / Mathf.Max(mostRecentParticipentCount, 1);
		flatExperiencePerParticipent = waveModeManager.GetFlatExperienceForEnemyPack(this) / Mathf.Max(mostRecentParticipentCount, 1);

		// The combo value is rounded up twice: once per participant and again after the
		// character's multiplier. For example, a pool of 10 across 4 participants gives ceil(2.5)
		// = 3, and a multiplier of 1.5 then gives ceil(4.5) = 5.
		int combo_points = Mathf.CeilToInt((float)waveModeManager.GetComboPoolForEnemyPack(this) / Mathf.Max(mostRecentParticipentCount, 1));
		combo_points = Mathf.CeilToInt(combo_points * runManager.CharacterSheet.WavesModeComboPointMultiplier);
		comboPointsPerParticipent = combo_points;
	}

	/// <summary>
	/// This handler spawns the participant stored in the event, then applies the pack's reward
	/// values and the participant's stat fields before calling OnEnemySpawned.
	/// </summary>
	private void OnSpawnEnemyEventEnded(TimedEvent timed_event)
	{
		EnemyWaveParticipent participent = (EnemyWaveParticipent)timed_event.AssociatedObjects.FirstOrDefault();
		EnemyUnit enemy_to_spawn = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == participent.EnemyReference);
		Direction travel_direction = ForcedDirection != Direction.None ? ForcedDirection : participent.TravelDirection;
		EliteTraitType elite_trait_type = participent.EliteTrait;

		// A non-None elite trait from the waves manager replaces the participant's own trait.
		EliteTraitType random_elite_trait = waveModeManager.GetRandomEliteTraitType();
		if (random_elite_trait != EliteTraitType.None)
			elite_trait_type = random_elite_trait;

		ForcedDirection = Direction.None;
		EnemyUnit spawned_enemy = waveModeManager.CreateEnemyUnitInDirection(enemy_to_spawn, travel_direction, elite_trait_type);
		// The offset is added to the position chosen by CreateEnemyUnitInDirection.
		spawned_enemy.transform.position += GetParticipentOffset(participent);

		spawned_enemy.ExperienceValueOverride = experiencePerParticipent;
		spawned_enemy.FlatExperienceValue = flatExperiencePerParticipent;
		spawned_enemy.ComboValueOverride = comboPointsPerParticipent;
		spawned_enemy.SetBonusHealthRatio(participent.BonusHealthRatio);

		// A scale or speed of zero or less means "keep the enemy's own value".
		if (participent.ScaleMultiplier > 0)
			spawned_enemy.SetScaleMultiplier(participent.ScaleMultiplier);

		if (participent.SoftMovementSpeedOverride > 0)
			spawned_enemy.SoftMovementSpeedOverride = participent.SoftMovementSpeedOverride;

		// Subclass hooks run after the participant fields are applied, so values they set take
		// precedence.
		OnEnemySpawned(spawned_enemy);

		pendingTimedEvents.Remove(timed_event);

		// Completion is only signalled once every spawn event, including those from extra copies,
		// has fired.
		if (pendingTimedEvents.Count <= 0)
		{
			OnSpawnsComplete.Invoke();
			OnSpawnsComplete.RemoveAllListeners();
		}
	}

	protected virtual void OnEnemySpawned(EnemyUnit enemy)
	{
		OnEnemySpawnComplete.Invoke(enemy);
	}

	/// <summary>
	/// For East or West lanes the HeightOffset moves the enemy up or down. For any other lane it
	/// moves the enemy sideways along the x axis.
	/// </summary>
	private Vector3 GetParticipentOffset(EnemyWaveParticipent participent)
	{
		Vector3 offset = Vector3.zero;
		Direction travel_direction = participent.TravelDirection;

		if(travel_direction == Direction.East || travel_direction == Direction.West)
		{
			offset += Vector3.up * participent.HeightOffset;
		}
		else
		{
			offset += Vector3.right * participent.HeightOffset;
		}

		return offset;
	}

	/// <summary>
	/// Maps the pack's rarity to the matching talent tint, and any rarity not listed falls back to
	/// the Common tint.
	/// </summary>
	public static Color GetColorForEnemyPack(EnemyPack enemy_pack)
	{
		switch (enemy_pack.Rarity)
		{
			case TalentRarity.Common:
				return Talent.CommonTintColor;
			case TalentRarity.Rare:
				return Talent.RareTintColor;
			case TalentRarity.Epic:
				return Talent.EpicTintColor;
			case TalentRarity.Legendary:
				return Talent.LegendaryTintColor;
			case TalentRarity.Mythic:
				return Talent.MythicTintColor;
		}

		return Talent.CommonTintColor;
	}
}
