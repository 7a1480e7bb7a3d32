/*
 * Runs the waves game mode: it builds each wave from five enemy packs picked by rarity, starts
 * them one after another during the night, and ends the wave once the last pack can be completed.
 * Awake creates one instance of every concrete EnemyPack and Hex type into rarity pools, then
 * waits for mastery to be applied before Initialise subscribes to level and sequence events. The
 * night phase starts the first pack, and Update moves on to each later pack. After the post-day
 * sequence the wave counter rises and a new set of packs is rolled. Finishing a wave records
 * discoveries and may activate hexes on threshold waves, while experience and combo pools per pack
 * grow with TotalWavesComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using InControl;
using DG.Tweening;
public class WavesModeManager : Manager
{
	/// <summary>
	/// Invoked with the index within the wave of the pack just started, which is
	/// PacksSpawnedThisWave at the moment CreateNextPack runs.
	/// </summary>
	public UnityEvent<int> OnPackSpawned = new UnityEvent<int>();
	/// <summary>
	/// Raised for each enemy made through CreateEnemyUnitInDirection, after the hex speed and heal
	/// modifiers have been added.
	/// </summary>
	public UnityEvent<EnemyUnit> OnEnemySpawned = new UnityEvent<EnemyUnit>();

	private RunManager runManager;
	private LevelManager levelManager;
	private GameSequenceManager gameSequenceManager;
	private ChallengeManager challengeManager;
	private MasteryManager masteryManager;

	/// <summary>
	/// One-based number of the wave in progress or about to start; e.g. after 4 completed waves
	/// this is 5.
	/// </summary>
	public int NextWaveNumber => TotalWavesComplete + 1;

	public const int PACKS_PER_WAVE = 5;
	public const float BASE_MAXIMUM_TIME_BETWEEN_PACKS = 6f;
	public int TotalPacksComplete;
	public int TotalWavesComplete;
	/// <summary>
	/// Index of the next pack to start in CurrentPendingEnemyPacks; Update advances it and
	/// OnSequenceEnded resets it to 0 for each new wave.
	/// </summary>
	public int PacksSpawnedThisWave;
	/// <summary>
	/// Sum of PackComboPoolByRarity over the current wave's packs, recalculated whenever
	/// CreateWavePacks runs.
	/// </summary>
	public int ComboPoolThisWave;

	/// <summary>
	/// Chances add up per trait through AddEliteTraitChance, and GetRandomEliteTraitType rolls each
	/// one on its own.
	/// </summary>
	public Dictionary<EliteTraitType, float> EliteChanceByTrait = new Dictionary<EliteTraitType, float>();

	public List<EnemyPack> AllEnemyPacks = new List<EnemyPack>();
	/// <summary>
	/// Holds every pack instance by rarity and is never drawn from directly, so it can refill
	/// EnemyPacksByRarity.
	/// </summary>
	public Dictionary<TalentRarity, List<EnemyPack>> EnemyPacksByRarityPool = new Dictionary<TalentRarity, List<EnemyPack>>();
	/// <summary>
	/// Draw bag per rarity: it is refilled from the pool only when empty, and each pick is removed,
	/// so a pack does not repeat until its rarity's bag runs dry.
	/// </summary>
	public Dictionary<TalentRarity, List<EnemyPack>> EnemyPacksByRarity = new Dictionary<TalentRarity, List<EnemyPack>>();
	/// <summary>
	/// A hex is removed from here once activated, so the same hex cannot be rolled twice.
	/// </summary>
	public Dictionary<TalentRarity, List<Hex>> HexesByRarity = new Dictionary<TalentRarity, List<Hex>>();

	public List<EnemyPack> CurrentPendingEnemyPacks = new List<EnemyPack>();
	public List<Hex> ActiveHexes = new List<Hex>();
	private EnemyPack currentEnemyPack;
	/// <summary>
	/// -1 means the current pack's spawns have not finished; CreateNextPack resets it and
	/// OnPackSpawnComplete sets it to the current time.
	/// </summary>
	private float lastPackSpawnCompleteTime = -1f;

	public const float BASE_EXPERIENCE_PER_WAVE = 75f;

	/// <summary>
	/// Not serialized, so each instance starts at the base value and code can change it at runtime.
	/// </summary>
	[System.NonSerialized] public float MaximumTimeBetweenPacks = BASE_MAXIMUM_TIME_BETWEEN_PACKS;

	public float timeSinceLastPackSpawn
	{
		get
		{
			// The -1 sentinel passes through, so Update can tell "spawns still running" apart from
			// a real elapsed time.
			if (lastPackSpawnCompleteTime < 0f)
			{
				return -1f;
			}

			return Time.time - lastPackSpawnCompleteTime;
		}
	}

	public const int MENACE_BOSS_COLLISION_DAMAGE = 25;
	public const int THREAT_BOSS_COLLISION_DAMAGE = 40;
	public const int ANOMOLY_BOSS_COLLISION_DAMAGE = 100;

	/// <summary>
	/// A new list is built on each call, so callers may change it without touching other callers'
	/// copies.
	/// </summary>
	public static List<Type> GetThreatBossPackTypes()
	{
		List<Type> types = new List<Type>();
		types.Add(typeof(ThreatOmegooPack));
		types.Add(typeof(ThreatQueenPack));
		types.Add(typeof(ThreatSkelebobPack));
		types.Add(typeof(ThreatTronkPack));
		types.Add(typeof(ThreatGulfPack));
		return types;
	}

	public static List<Type> GetMenaceBossPackTypes()
	{
		List<Type> types = new List<Type>();
		types.Add(typeof(MenaceMegaBlobPack));
		types.Add(typeof(MenaceTattyPack));
		types.Add(typeof(MenaceCrawleyPack));		
		return types;
	}

	public const string HEX_TAG = "Hex";

	[Header("Hexes")]
	public float NonBossEnemySpeedIncreasePerSecond;
	public int EnemyHealPerSecond;
	public bool HasGlitched;

	[Header("Relics")]
	public int PackRarityGroupOffset;
	public bool EarlyHexes;
	public bool AdditionalPacksCanAppear;

	protected override void Awake()
	{
		base.Awake();
		runManager = Get<RunManager>();
		levelManager = Get<LevelManager>();
		gameSequenceManager = Get<GameSequenceManager>();
		challengeManager = Get<ChallengeManager>();
		masteryManager = Get<MasteryManager>();

		if (challengeManager.ChallengeIsInProgress)
		{
			// A trailer challenge's fixed wave is stored in testEnemyWave, and CreateWavePacks
			// then uses it in place of random rolls.
			if (challengeManager.CurrentChallenge is WavesTrailerChallenge waveChallenge)
			{
				testEnemyWave = waveChallenge.WaveOverride;
			}
		}

		// Reflection gives one shared instance per concrete pack type; the same object sits in
		// both the rarity pool and AllEnemyPacks.
		List<Type> enemyPackTypes = TypeUtility.GetNonAbstractInheritedTypesOfType<EnemyPack>();
		for (int i = 0; i < enemyPackTypes.Count; i++)
		{
			EnemyPack packInstance = (EnemyPack)Activator.CreateInstance(enemyPackTypes[i]);
			if (!EnemyPacksByRarityPool.ContainsKey(packInstance.Rarity))
			{
				EnemyPacksByRarityPool.Add(packInstance.Rarity, new List<EnemyPack>());
			}
			EnemyPacksByRarityPool[packInstance.Rarity].Add(packInstance);
			AllEnemyPacks.Add(packInstance);
		}

		List<Type> hexTypes = TypeUtility.GetNonAbstractInheritedTypesOfType<Hex>();
		for (int i = 0; i < hexTypes.Count; i++)
		{
			Hex hexInstance = (Hex)Activator.CreateInstance(hexTypes[i]);
			if (!HexesByRarity.ContainsKey(hexInstance.Rarity))
			{
				HexesByRarity.Add(hexInstance.Rarity, new List<Hex>());
			}
			HexesByRarity[hexInstance.Rarity].Add(hexInstance);
		}

		// Initialise when mastery manager is ready.
		if (masteryManager.MasteryIsApplied)
		{
			// Either branch reaches OnMasteryApplied from here; the direct call covers mastery
			// already being applied when Awake runs.
			OnMasteryApplied();
		}
		else
		{
			masteryManager.OnMasteryApplied.AddListener(OnMasteryApplied);
		}
	}

	public EnemyUnit CreateEnemyUnitInDirection(EnemyUnit prefab, Direction direction, EliteTraitType elite_trait_type)
	{
		// The first spawnpoint whose FaceDirection matches is used; any later matches are ignored.
		Spawnpoint fromSpawnPoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == direction);
		EnemyUnit spawnedEnemyUnit = levelManager.SpawnEnemyAtSpawnPoint(prefab, fromSpawnPoint, elite_trait_type);
		// Hex modifiers are added on top of the unit's own values, so several hexes that raise
		// these fields stack.
		spawnedEnemyUnit.NonBossMovementSpeedPerSecond += NonBossEnemySpeedIncreasePerSecond;
		spawnedEnemyUnit.HealPerSecond += EnemyHealPerSecond;
		OnEnemySpawned.Invoke(spawnedEnemyUnit);
		return spawnedEnemyUnit;
	}

	protected override void Update()
	{
		base.Update();

		if (!levelManager.RunInProgress)
		{
			return;
		}

		if (currentEnemyPack == null)
		{
			return;
		}

		if (currentEnemyPack == null)
		{
			return;
		}

		// A pack that cannot be completed yet gives way once its spawns finished at least
		// MaximumTimeBetweenPacks seconds ago; e.g. at 6 seconds the next pack starts 6 seconds
		// after spawning ends even with enemies left. While spawns are still running the sentinel
		// -1 keeps it waiting.
		if (!currentEnemyPack.CanBeCompleted)
		{
			if (timeSinceLastPackSpawn < 0f || timeSinceLastPackSpawn < MaximumTimeBetweenPacks)
			{
				return;
			}
		}

		// Counts the current pack as done and moves the index on; the guard keeps both counters
		// from passing the list length on the frames after the last pack.
		if (!AllPacksHaveBeenSpawned())
		{
			PacksSpawnedThisWave++;
			TotalPacksComplete++;
		}

		// The wave ends only when every pack has been started and the last one can be completed;
		// otherwise CreateNextPack starts the next pack, or does nothing if all have been started.
		if (AllPacksHaveBeenSpawned() && currentEnemyPack.CanBeCompleted)
		{
			CompleteWave();
		}
		else
		{
			CreateNextPack();
		}
	}

	public bool AllPacksHaveBeenSpawned()
	{
		return PacksSpawnedThisWave >= CurrentPendingEnemyPacks.Count;
	}

	private void CompleteWave()
	{
		for (int i = 0; i < CurrentPendingEnemyPacks.Count; i++)
		{
			// Every pack of the wave is recorded, which later makes GetRandomEnemyPack favour
			// packs not yet seen.
			SaveManager.AddEnemyPackDiscovery(CurrentPendingEnemyPacks[i]);
		}
		// Clearing the current pack stops Update from completing the same wave again on the next
		// frame.
		currentEnemyPack = null;
        levelManager.SkipNight();
		// TotalWavesComplete has not been incremented yet here, so the hex thresholds are compared
		// against the wave that just ended.
		AddHexesIfNecessary();
	}

	public int GetComboPoolForEnemyPack(EnemyPack enemy_pack)
	{
		// Integer division drops the remainder; e.g. a pool of 58 gives 11 per pack.
		return ComboPoolThisWave / PACKS_PER_WAVE;
	}

	public const float EXPERIENCE_MUILTIPLIER_PER_WAVE = 0.15f;
	public const float POWER_PER_TEN_WAVES = 0.15f;

	// Start with 75 experience per wave and then add on an additional 15% per wave (scaling as time goes on). 
	// But, the scaling is increased over time too (0.15 added after 10 waves, 0.30 after 20 waves)
	public float GetExperiencePoolForPerEnemyPack(EnemyPack enemy_pack)
	{
		// With 0 waves complete the multiplier is 1, so 75 rounds to 75 and each pack gets 15.
		// With 10 complete it is 2.5 raised to 1.15, about 2.868, so 75 becomes 215 and each pack
		// gets 43.
		return Mathf.RoundToInt(BASE_EXPERIENCE_PER_WAVE * GetExperienceMultiplier()) / (float)PACKS_PER_WAVE;
	}

	public float GetFlatExperienceForEnemyPack(EnemyPack enemy_pack)
	{
		float totalExperience = 0;
		// Sums the experience needed for five level indices starting at runManager.Level - 1; e.g.
		// at Level 3 it adds indices 2 through 6.
		for (int i = 0; i < Mathf.RoundToInt(PACKS_PER_WAVE); i++)
		{
			int level = runManager.Level - 1 + i;
			totalExperience += runManager.ExperienceRequiredForLevelIndex(level);
		}

		totalExperience = totalExperience / PACKS_PER_WAVE;

		// The rarity fraction scales the average per thousand; e.g. an Epic pack with an average
		// of 2000 gives 0.25 * 2 = 0.5, and a Common pack always gives 0.
		return PercentageLevelForEnemyPack(enemy_pack) * (totalExperience / 1000f);
	}

	private float PercentageLevelForEnemyPack(EnemyPack enemy_pack)
	{
		switch (enemy_pack.Rarity)
		{
			case TalentRarity.Common:
				return 0f;
			case TalentRarity.Rare:
				return 0.1f;
			case TalentRarity.Epic:
				return 0.25f;
			case TalentRarity.Legendary:
				return 0.40f;
			case TalentRarity.Mythic:
				return 0.6f;
		}

		// Any rarity not listed above falls back to the Rare fraction.
		return 0.1f;
	}

	private float GetExperienceMultiplier()
	{
		float baseAmountPerWave = 1 + (TotalWavesComplete * EXPERIENCE_MUILTIPLIER_PER_WAVE);
		float powerMultiplier = 1 + (POWER_PER_TEN_WAVES * TotalWavesComplete / 10f);
		return Mathf.Pow(baseAmountPerWave, powerMultiplier);
	}

	public void ClearPendingPacks()
	{
		CurrentPendingEnemyPacks.Clear();
	}

	private void OnMasteryApplied()
	{
		// Outside Waves mode nothing is subscribed and no pack is ever set, so Update returns
		// early every frame.
		if (runManager.GameMode != GameMode.Waves)
		{
			return;
		}

		Initialise();
	}

	private void Initialise()
	{
		levelManager.AddAllLockedEnemies();
		CreateWavePacks();
		levelManager.OnNightComplete.AddListener(OnNightComplete);
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
		gameSequenceManager.OnSequenceEnded.AddListener(OnSequenceEnded);
	}

	private void OnSequenceEnded(GameSequence sequence)
	{
		switch (sequence)
		{
			case PostDaySequence:
				// The wave counter advances only here, so during a night every calculation that
				// uses TotalWavesComplete sees the wave in progress.
				TotalWavesComplete++;
				PacksSpawnedThisWave = 0;
				CreateWavePacks();
				break;
		}
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		switch (level_phase)
		{
			case LevelPhase.NightInProgress:
				// Only the first pack of each night starts here; Update starts the rest.
				CreateNextPack();
				break;
		}
	}

	private void CreateNextPack()
	{
		if (CurrentPendingEnemyPacks.Count <= 0)
		{
			return;
		}

		if (PacksSpawnedThisWave >= CurrentPendingEnemyPacks.Count)
		{
			return;
		}

		currentEnemyPack = CurrentPendingEnemyPacks[PacksSpawnedThisWave];
		currentEnemyPack.CreateWave();
		currentEnemyPack.OnSpawnsComplete.AddListener(OnPackSpawnComplete);
		// Reset so that Update's timer for the new pack runs only from when its own spawns
		// complete.
		lastPackSpawnCompleteTime = -1f;
		OnPackSpawned.Invoke(PacksSpawnedThisWave);
	}

	private void OnPackSpawnComplete()
	{
		lastPackSpawnCompleteTime = Time.time;
	}

	private void OnNightComplete()
	{
		// With no current pack, Update stops advancing until the next night phase starts a pack.
		currentEnemyPack = null;
	}

	public void CreateWavePacks()
	{
		CurrentPendingEnemyPacks.Clear();
		if (testEnemyWave != null)
		{
			// The override replaces random rolling; ToList makes a new list, and its length may
			// differ from PACKS_PER_WAVE because AllPacksHaveBeenSpawned uses the list's Count.
			CurrentPendingEnemyPacks = testEnemyWave.ToList();
			ComboPoolThisWave = GetComboPoolForCurrentWave();
			return;
		}

		List<TalentRarity> rarityGroup = GetPackRarityGroup();
		// Sorting by a random key shuffles which slot gets which rarity; ToList gives a new list,
		// so the shared static group is left in its order.
		rarityGroup = rarityGroup.OrderBy(r => UnityEngine.Random.value).ToList();

		for (int i = 0; i < PACKS_PER_WAVE; i++)
		{
			EnemyPack enemyPack = null;
			// A test pack takes slot 0 in every rolled wave, using up that slot's rarity.
			if (i == 0 && testEnemyPack != null)
			{
				enemyPack = testEnemyPack;
			}

			if (enemyPack == null)
			{
				// The slot index is passed on so packs limited to certain positions can be
				// filtered out.
				enemyPack = GetRandomEnemyPack(rarityGroup[i], i);
			}

			CurrentPendingEnemyPacks.Add(enemyPack);
		}

		ComboPoolThisWave = GetComboPoolForCurrentWave();
	}

	private int GetComboPoolForCurrentWave()
	{
		int amount = 0;

		for (int i = 0; i < CurrentPendingEnemyPacks.Count; i++)
		{
			// For example Rare, Rare, Common, Common, Common gives 20 + 20 + 6 + 6 + 6 = 58.
			amount += PackComboPoolByRarity[CurrentPendingEnemyPacks[i].Rarity];
		}

		return amount;
	}

	private EnemyPack GetRandomEnemyPack(TalentRarity pack_rarity, int index)
	{
		if (!EnemyPacksByRarity.ContainsKey(pack_rarity))
		{
			EnemyPacksByRarity.Add(pack_rarity, new List<EnemyPack>());
		}

		// The bag is refilled only once empty, and only with packs whose CanEverAppear allows
		// them.
		if (EnemyPacksByRarity[pack_rarity].Count <= 0)
		{
			// Add all enemy packs of this pack rarity and that can even appear.
			EnemyPacksByRarity[pack_rarity].AddRange(EnemyPacksByRarityPool[pack_rarity].Where(p => p.CanEverAppear()));
		}

		// Narrows the bag to packs allowed at this slot; the bag itself is not changed here.
		List<EnemyPack> allEnemyPacksOfRarity = EnemyPacksByRarity[pack_rarity]
			.Where(p => p.EnemyPackCanAppearAtIndex(index)).ToList();

		// If our player has a relic that adds enemy packs to a rarity, it is possible that there are no packs left
		// to add. So we reset the list of enemy packs to appear.
		if (allEnemyPacksOfRarity.Count <= 0)
		{
			allEnemyPacksOfRarity = EnemyPacksByRarityPool[pack_rarity]
				.Where(p => p.EnemyPackCanAppearAtIndex(index)).ToList();
		}

		// If there are still no enemy packs, it's because we reached the max number of packs of this rarity, so let's make
		// that Common!
		if (allEnemyPacksOfRarity.Count <= 0)
		{
			allEnemyPacksOfRarity = new List<EnemyPack>() 
			{
				EnemyPacksByRarity[TalentRarity.Common].FirstOrDefault()
			};
		}

		// Packs never recorded as discovered are preferred; if every candidate was already seen,
		// the full candidate list is kept.
		List<EnemyPack> validPacks = allEnemyPacksOfRarity.Where(p => !SaveManager.GetDiscoveredEnemyPacks().Contains(p.GetType().Name)).ToList();
		if (validPacks.Count > 0)
		{
			allEnemyPacksOfRarity = validPacks;
		}

		EnemyPack randomPack = allEnemyPacksOfRarity[UnityEngine.Random.Range(0, allEnemyPacksOfRarity.Count)];
		// Taking the pick out of the bag stops repeats; a pick from the pool or Common fallback
		// may not be in this bag, and List.Remove then just returns false.
		EnemyPacksByRarity[pack_rarity].Remove(randomPack);
		return randomPack;
	}

	private List<TalentRarity> validPackRarities = new List<TalentRarity>()
	{
		TalentRarity.Mythic,
		TalentRarity.Legendary,
		TalentRarity.Epic,
		TalentRarity.Rare,
		TalentRarity.Common,
	};

	/// <summary>
	/// Entries run from the highest wave threshold down, and GetPackRarityGroup takes the first one
	/// not above the wave number, so this order matters. Every group lists five rarities, one per
	/// pack slot.
	/// </summary>
	private static List<(int, List<List<TalentRarity>>)> PackRarityGroups = new List<(int, List<List<TalentRarity>>)>()
	{
		(50, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
			}
		}),
		(45, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Legendary,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Epic,
			}
		}),
		(40, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Legendary,
				TalentRarity.Epic,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Epic,
				TalentRarity.Epic,
			}
		}),
		(35, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Mythic,
				TalentRarity.Rare,
				TalentRarity.Rare,
			}
		}),
		(30, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Epic,
				TalentRarity.Epic,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Mythic,
				TalentRarity.Legendary,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Rare,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Legendary,
			},
		}),
		(24, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Rare,
				TalentRarity.Rare,
			},
		}),
		(18, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Rare,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Legendary,
				TalentRarity.Epic,
				TalentRarity.Rare,
				TalentRarity.Common,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Epic,
			},
		}),
	    (13, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Epic,
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Legendary,
				TalentRarity.Epic,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (11, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Epic,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Epic,
				TalentRarity.Epic,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (9, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Epic,
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (7, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Common,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (4, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
			},
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (3, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (2, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Rare,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		}),
	    (1, new List<List<TalentRarity>>()
		{
			new List<TalentRarity>()
			{
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
				TalentRarity.Common,
			},
		})
	};

	public List<TalentRarity> GetPackRarityGroup()
	{
		// The relic offset moves the lookup to later tiers; e.g. 4 waves complete with offset 2
		// gives 7, which matches the (7, ...) entry.
		int waveNumber = TotalWavesComplete + 1 + PackRarityGroupOffset;
		for (int i = 0; i < PackRarityGroups.Count; i++)
		{
			(int, List<List<TalentRarity>>) tuple = PackRarityGroups[i];
			if (waveNumber >= tuple.Item1)
			{
				List<List<TalentRarity>> possiblePacks = tuple.Item2;
				// One group from the matched tier is chosen with equal chance; the integer
				// overload of Random.Range excludes the upper bound.
				return possiblePacks[Mathf.RoundToInt(UnityEngine.Random.Range(0, possiblePacks.Count))];
			}
		}

		// Reached only when the computed wave number is below 1, such as with a negative offset.
		return new List<TalentRarity>()
		{
			TalentRarity.Common,
			TalentRarity.Common,
			TalentRarity.Common,
			TalentRarity.Common,
			TalentRarity.Common
		};
	}

	public void AddEliteTraitChance(EliteTraitType elite_type, float chance)
	{
		if (!EliteChanceByTrait.ContainsKey(elite_type))
		{
			EliteChanceByTrait.Add(elite_type, 0);
		}

		// Chances from several sources add up; e.g. 0.1 plus 0.15 gives 0.25 for that trait.
		EliteChanceByTrait[elite_type] += chance;
	}

	public EliteTraitType GetRandomEliteTraitType()
	{
		List<EliteTraitType> traitTypes = new List<EliteTraitType>();
		foreach (KeyValuePair<EliteTraitType, float> kvp in EliteChanceByTrait)
		{
			// Each trait is rolled on its own, and a chance of 1 or more always passes. One of the
			// traits that passed is then chosen with equal chance.
			if (UnityEngine.Random.value < kvp.Value)
			{
				traitTypes.Add(kvp.Key);
			}
		}

		if (traitTypes.Count <= 0)
		{
			return EliteTraitType.None;
		}

		return traitTypes[UnityEngine.Random.Range(0, traitTypes.Count)];
	}

	public void AddHexesIfNecessary()
	{
		// A test hex takes priority and is used once, and threshold hexes are skipped for that
		// wave.
		if (testHex != null)
		{
			AddHex(testHex);
			testHex = null;
			return;
		}

		Dictionary<TalentRarity, int> thresholds = GetHexThresholds();
		int waveNumber = TotalWavesComplete + 1;
		foreach (KeyValuePair<TalentRarity, int> kvp in thresholds)
		{
			// Exact equality means a rarity's threshold matches on a single wave number; e.g. with
			// the normal table a Common hex is added after wave 3.
			if (waveNumber == kvp.Value)
			{
				AddRandomHexOfRarity(kvp.Key);
			}
		}
	}

	public static Dictionary<TalentRarity, int> WaveHexThresholdsByRarity = new Dictionary<TalentRarity, int>()
	{
		{TalentRarity.Common, 3},
		{TalentRarity.Rare, 6},
		{TalentRarity.Epic, 10},
		{TalentRarity.Legendary, 15},
		{TalentRarity.Mythic, 25},
	};

	public static Dictionary<TalentRarity, int> EarlyHexThresholdsByRarity = new Dictionary<TalentRarity, int>()
	{
		{TalentRarity.Common, 1},
		{TalentRarity.Rare, 3},
		{TalentRarity.Epic, 6},
		{TalentRarity.Legendary, 10},
		{TalentRarity.Mythic, 18},
	};

	public Dictionary<TalentRarity, int> GetHexThresholds()
	{
		// The EarlyHexes relic swaps in the earlier table; the shared static dictionary is
		// returned as is, not copied.
		if (EarlyHexes)
		{
			return EarlyHexThresholdsByRarity;
		}

		return WaveHexThresholdsByRarity;
	}

	public static Dictionary<TalentRarity, int> PackComboPoolByRarity = new Dictionary<TalentRarity, int>()
	{
		{TalentRarity.Common, 6},
		{TalentRarity.Rare, 20},
		{TalentRarity.Epic, 100},
		{TalentRarity.Legendary, 300},
		{TalentRarity.Mythic, 650},
	};

	private void AddRandomHexOfRarity(TalentRarity talent_rarity)
	{
		// Only hexes whose HexIsValid allows them are eligible, and undiscovered ones are then
		// preferred the same way packs are.
		List<Hex> validHexes = HexesByRarity[talent_rarity].Where(h => h.HexIsValid()).ToList();
		List<Hex> undiscoveredHexes = validHexes.Where(h => !SaveManager.GetDiscoveredHexes().Contains(h.GetType().Name)).ToList();
		if (undiscoveredHexes.Count > 0)
		{
			validHexes = undiscoveredHexes;
		}
		
		Hex randomHex = validHexes[UnityEngine.Random.Range(0, validHexes.Count)];
		// Removing the hex from its rarity pool stops it from being rolled again later in the run.
		HexesByRarity[talent_rarity].Remove(randomHex);
		AddHex(randomHex);
	}

	private void AddHex(Hex hex)
	{
		// Activation, tracking in ActiveHexes and saving the discovery happen together for both
		// test and random hexes.
		hex.Activate();
		ActiveHexes.Add(hex);
		SaveManager.AddHexDiscovery(hex);
	}

	/// <summary>
	/// testHex is used up by the next AddHexesIfNecessary; testEnemyPack fills slot 0 of every
	/// rolled wave; testEnemyWave, when set, replaces every wave's packs.
	/// </summary>
	public Hex testHex = null;
	public EnemyPack testEnemyPack = null;
	public List<EnemyPack> testEnemyWave = null;
}
