/*
 * Runs the level's night cycle: each frame GetCurrentLevelPhase works out the phase from timers
 * and the living-enemy list, Update applies any change through SetCurrentPhase, and while a night
 * is in progress it spawns waves of enemies at spawnpoints on a timer. When a night ends,
 * SetCurrentPhase increments NightsSurvived and saves records on the character class. It then
 * either completes the run or applies per-night scaling: shorter spawn intervals, longer days,
 * Waves-mode health, speed and knockback ratios, and one or two random EnemyDifficultyBonus
 * objects picked by rarity rules tied to the night number. Enemy types come from CurrentEnemies,
 * which is filled from LockedEnemies, and are drawn from weighted pools without replacement.
 * Spawned and cloned enemies are tracked in livingEnemyUnits through AddEnemy, whose death
 * listener empties the list so a night can finish. Pausing and game speed act through
 * TimeManager's time scale.
 */
using InControl;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

#pragma warning disable 618
public class LevelManager : Manager
{
    #region Globals 
    public const float GLOBAL_GAME_SPEED_MULTIPLIER = 0.65f;
    public const float EAST_GATE_POSITION = 6.75f;
    public const float WEST_GATE_POSITION = EAST_GATE_POSITION;
    public const float NORTH_GATE_POSITION = 4.25f;
    public const float SOUTH_GATE_POSITION = 5.25f;
    public const float EAST_MAP_EDGE = 9.5f;
    public const float WEST_MAP_EDGE = EAST_MAP_EDGE;
    public const float NORTH_MAP_EDGE = 7.25f;
    public const float SOUTH_MAP_EDGE = 6.5f;

    /// <summary>
    /// True when the point lies outside the playfield rectangle, whose edges are asymmetric: (0,
    /// -7) is off screen because it is below -6.5, while (0, 7) is still inside because the north
    /// edge is 7.25.
    /// </summary>
    public static bool PositionIsOffScreen(Vector2 position)
    {
        if (position.x > EAST_MAP_EDGE)
        {
            return true;
        }
        if (position.x < -WEST_MAP_EDGE)
        {
            return true;
        }
        if (position.y > NORTH_MAP_EDGE)
        {
            return true;
        }
        if (position.y < -SOUTH_MAP_EDGE)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the map-edge distance along the direction's axis; any Direction value other than the
    /// four compass points yields 0.
    /// </summary>
    public static float GetLaneDistanceForDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.North:
                return NORTH_MAP_EDGE;
            case Direction.South:
                return SOUTH_MAP_EDGE;
            case Direction.East:
                return EAST_MAP_EDGE;
            case Direction.West:
                return WEST_MAP_EDGE;
        }
        return 0f;
    }
    #endregion

    #region Events and misc
    /// <summary>
    /// Within this class only TogglePause sets it; Update reads it to freeze the countdown.
    /// </summary>
    public bool Paused = false;
    public UnitEvent OnEnemyAdded = new UnitEvent();
    public UnitEvent OnEnemyKilled = new UnitEvent();
    public UnitEvent OnEnemyCritKilled = new UnitEvent();
    public UnitEvent OnBossAdded = new UnitEvent();
    public UnityEvent OnSpeedChanged = new UnityEvent();
    public UnityEvent OnPauseStateSet = new UnityEvent();
    /// <summary>
    /// Whenever a night is counted, OnNightPreComplete and OnNightComplete fire back to back,
    /// pre-complete first.
    /// </summary>
    public UnityEvent OnNightPreComplete = new UnityEvent();
    public UnityEvent OnNightComplete = new UnityEvent();
    public UnityEvent OnEndlessModeBegun = new UnityEvent();
    public LevelPhaseEvent OnLevelPhaseEntered = new LevelPhaseEvent();

    #endregion

    #region Enemy Difficulty
    /// <summary>
    /// Every bonus applied through AddEnemyDifficultyBonus, in order;
    /// RemoveAllEnemyDifficultyBonuses undoes and clears them.
    /// </summary>
    public List<EnemyDifficultyBonus> EnemyDifficultyBonuses = new List<EnemyDifficultyBonus>();

    public EnemyDifficultyBonusEvent OnEnemyDifficultyBonusAdded = new EnemyDifficultyBonusEvent();

    /// <summary>
    /// The reflection lookup runs again on every read, so loops should read it once, as
    /// AddEndGameEnemyDifficultyBonuses does; GenerateEnemyDifficultyBonus copies it before
    /// removing entries.
    /// </summary>
    public List<Type> AllDifficultyBonusTypes
    {
        get
        {
            return TypeUtility.GetNonAbstractInheritedTypesOfType<EnemyDifficultyBonus>();
        }
    }


    /// <summary>
    /// Distinct prefabs from current, unlockable and non-unlockable spawns, in that order, keeping
    /// the first occurrence; a prefab that appears in several lists is returned once.
    /// </summary>
    public List<EnemyUnit> AllEnemyPrefabs
    {
        get
        {
            List<EnemyUnit> enemy_prefabs = new List<EnemyUnit>();
            for (int i = 0; i < CurrentEnemies.Count; i++)
            {
                EnemyUnit enemy_prefab = CurrentEnemies[i].Enemy;
                if (!enemy_prefabs.Contains(enemy_prefab))
                {
                    enemy_prefabs.Add(enemy_prefab);
                }
            }

            for (int i = 0; i < UnlockableEnemies.Count; i++)
            {
                EnemyUnit enemy_prefab = UnlockableEnemies[i].Enemy;
                if (!enemy_prefabs.Contains(enemy_prefab))
                {
                    enemy_prefabs.Add(enemy_prefab);
                }
            }

            for (int i = 0; i < NonUnlockableEnemies.Count; i++)
            {
                EnemyUnit enemy_prefab = NonUnlockableEnemies[i].Enemy;
                if (!enemy_prefabs.Contains(enemy_prefab))
                {
                    enemy_prefabs.Add(enemy_prefab);
                }
            }
            return enemy_prefabs;
        }
    }

    /// <summary>
    /// Same deduplicated merge as AllEnemyPrefabs, but it leaves out prefabs that appear only in
    /// NonUnlockableEnemies.
    /// </summary>
    public List<EnemyUnit> AllCurrentAndUnlockableEnemyPrefabs
    {
        get
        {
            List<EnemyUnit> enemy_prefabs = new List<EnemyUnit>();
            for (int i = 0; i < CurrentEnemies.Count; i++)
            {
                EnemyUnit enemy_prefab = CurrentEnemies[i].Enemy;
                if (!enemy_prefabs.Contains(enemy_prefab))
                {
                    enemy_prefabs.Add(enemy_prefab);
                }
            }
            for (int i = 0; i < UnlockableEnemies.Count; i++)
            {
                EnemyUnit enemy_prefab = UnlockableEnemies[i].Enemy;
                if (!enemy_prefabs.Contains(enemy_prefab))
                {
                    enemy_prefabs.Add(enemy_prefab);
                }
            }
            return enemy_prefabs;
        }
    }

    /// <summary>
    /// CurrentEnemies is the active spawn pool that GenerateNewEnemyUnitPool reads; entries join it
    /// through AddEnemyToSpawnPool, which also takes them out of LockedEnemies.
    /// </summary>
    [Header("Progression")]
    public List<EnemySpawn> CurrentEnemies = new List<EnemySpawn>();
    public List<EnemySpawn> UnlockableEnemies = new List<EnemySpawn>();
    public List<EnemySpawn> NonUnlockableEnemies = new List<EnemySpawn>();
    /// <summary>
    /// Built in Awake as a copy of UnlockableEnemies, so moving an entry into CurrentEnemies leaves
    /// UnlockableEnemies itself unchanged.
    /// </summary>
    public List<EnemySpawn> LockedEnemies;
    public List<Spawnpoint> Spawnpoints = new List<Spawnpoint>();

    /// <summary>
    /// When TestingEnemy is set, SpawnRandomEnemy replaces every drawn enemy with it, or with
    /// TestingEnemyTwo half the time, and Awake moves its spawn entry into the pool if that entry
    /// is still locked.
    /// </summary>
    [Header("Debugging")]
    public EnemyUnit TestingEnemy;
    public EnemyUnit TestingEnemyTwo;

    /// <summary>
    /// These replace the enemy added on nights 2, 11 and 16 when their Enemy is set; see
    /// GenerateEnemyDifficultyBonus.
    /// </summary>
    public EnemySpawn Night2TestingEnemy;
    public EnemySpawn Night10TestingEnemy;
    public EnemySpawn Night15TestingEnemy;

    /// <summary>
    /// Nights on which the first difficulty bonus adds a new enemy type instead of a random bonus,
    /// paired with the challenge level to draw from; lookups match Item1 against CurrentNight.
    /// </summary>
    public List<ValueTuple<int, EnemyChallengeLevel>> EnemyAdditionsByDay = new List<(int, EnemyChallengeLevel)>
    {
        (2, EnemyChallengeLevel.Easy),
        (6, EnemyChallengeLevel.Easy),
        (11, EnemyChallengeLevel.Medium),
        (16, EnemyChallengeLevel.Hard),
    };

    /// <summary>
    /// Any value other than None forces that trait onto every naturally spawned enemy and bypasses
    /// EnemyEliteProbability.
    /// </summary>
    public EliteTraitType TestingEliteTrait = EliteTraitType.None;
    public float TestingEliteProbability = 1f;
    /// <summary>
    /// TestSingleEnemySpawn limits the whole run to one spawn call of a single enemy;
    /// TestAllEnemies unlocks every locked enemy in Awake.
    /// </summary>
    public bool TestSingleEnemySpawn;
    public bool TestAllEnemies;
    public bool GameSpeedChangeDisabled;

    /// <summary>
    /// One-based index of the night being played or about to be played. SetCurrentPhase raises it
    /// when a night ends, so the per-night scaling that runs there already sees the upcoming night.
    /// </summary>
    public int CurrentNight { get { return NightsSurvived + 1; } }
    /// <summary>
    /// Not serialized, so it starts at zero. Apart from the increment in SetCurrentPhase, only
    /// BeginEndlessMode writes it here.
    /// </summary>
    [NonSerialized]
    public int NightsSurvived = 0;
    #endregion

    #region Variables
    public SpeedType CurrentTimeSpeedType;
    private const float STANDARD_DAY_LENGTH_INCREASE = 1.5f;
    public const float MAX_TIME_PER_DAY_ADDED_NATURALLY = 30f;
    public const float MAX_TIME_PER_DAY = 90f;
    public const float ENDLESS_MAX_TIME_PER_DAY = 60f;
    public const float FINAL_DAY_DURATION = 120f;
    private const float DEFAULT_TIME_PER_DAY = 30f;
    /// <summary>
    /// Raw day length as stored by the setter; reads go through TimePerDay, which clamps or
    /// replaces it depending on the mode.
    /// </summary>
    private float timePerDay = DEFAULT_TIME_PER_DAY;
    /// <summary>
    /// Checks run in priority order. Waves mode returns 10000 s, a running challenge returns the
    /// raw value, the final day returns 120, an endless nightmare returns -1 (which
    /// TimeUntilDayEnds treats as no limit), endless mode caps at 60 and a standard night at 90.
    /// AddStandardDayLengthIncrease writes back the clamped read plus 1.5, so under a cap of 90 it
    /// stores 91.5 but still reads 90.
    /// </summary>
    public float TimePerDay
    {
        get
        {
            if (runManager.GameMode == GameMode.Waves)
            {
                return 10000f;
            }
            if (challengeManager.ChallengeIsInProgress)
            {
                return timePerDay;
            }
            if (IsFinalDay)
            {
                return FINAL_DAY_DURATION;
            }
            if (endlessNightmareManager.InProgress)
            {
                return -1f;
            }
            if (EndlessModeEnabled)
            {
                return Mathf.Min(timePerDay, ENDLESS_MAX_TIME_PER_DAY);
            }
            return Mathf.Min(timePerDay, MAX_TIME_PER_DAY);
        }
        set
        {
            timePerDay = value;
        }
    }
    /// <summary>
    /// Day length minus 1.5 s for each night counted so far; for example, at night 5 with a 36 s
    /// day this gives 36 - 7.5 = 28.5.
    /// </summary>
    public float TimePerDayMinusNaturalTime
    {
        get
        {
            return TimePerDay - CurrentNight * STANDARD_DAY_LENGTH_INCREASE;
        }
    }
    /// <summary>
    /// Countdown length in unscaled seconds, also used as the default spawn interval.
    /// </summary>
    public const float COUNTDOWN_TIME = 3f;
    /// <summary>
    /// Seconds that must pass after the last enemy is gone before a night counts as over.
    /// </summary>
    private const float POST_VICTORY_GRACE_TIME = 1f;
    public const float MINIMUM_TIME_BETWEEN_ENEMY_SPAWNS = 0.25f;
    /// <summary>
    /// Standard nights shrink it in AddStandardSpawnRateIncrease; non-standard modes set it to
    /// 100000, so timed waves effectively stop.
    /// </summary>
    public float BaseTimeBetweenEnemySpawns = COUNTDOWN_TIME;
    /// <summary>
    /// Keeps at least 0.25 s between waves, however far the base interval shrinks.
    /// </summary>
    public float TimeBetweenEnemySpawns
    {
        get
        {
            return Mathf.Max(MINIMUM_TIME_BETWEEN_ENEMY_SPAWNS, BaseTimeBetweenEnemySpawns);
        }
    }
    /// <summary>
    /// Scaled Time.time at which the last countdown ended, stamped when NightInProgress is entered;
    /// night length is measured from it.
    /// </summary>
    private float lastCountdownEnd = -1f;
    private float lastDayStartUnscaledTime = -1f;
    private float lastEnemySpawnTime = -1f;
    /// <summary>
    /// Time.time at which the list was first seen empty during WaitingForEnd; -1 means not yet
    /// seen, and every NightInProgress frame resets it.
    /// </summary>
    private float finalEnemyDeadTime = -1f;
    /// <summary>
    /// Each spawnpoint takes at most one enemy per wave, so no wave can exceed this count.
    /// </summary>
    public int MaximumEnemySpawnCap
    {
        get { return Spawnpoints.Count; }
    }
    /// <summary>
    /// Countdown progress in unscaled seconds, advanced in Update only while unpaused, so
    /// game-speed settings do not shorten the countdown.
    /// </summary>
    private float timeSinceLastDayStartUnscaled;
    /// <summary>
    /// Inclusive bounds for the wave size drawn by GetEnemiesToSpawn; Min must not exceed Max, or
    /// the generated bag is empty.
    /// </summary>
    public int MaxEnemiesToSpawn = 2;
    public int MinEnemiesToSpawn = 2;
    public int NightsPerRunOverride = -1;
    /// <summary>
    /// An override of zero or less falls back to 20 nights; non-standard and endless modes set huge
    /// overrides so the night count effectively never ends the run.
    /// </summary>
    public int NightsPerRun
    {
        get
        {
            if (NightsPerRunOverride <= 0)
            {
                return STANDARD_NIGHTS_PER_RUN;
            }
            return NightsPerRunOverride;
        }
    }
    public bool EndlessModeEnabled = false;

    private const int DAYS_PER_DIFFICULTY_BONUS = 1;
    public const int STANDARD_NIGHTS_PER_RUN = 20;
    public const int DAYS_FOR_DOUBLE_ENEMY_DIFFICULTY_BONUS = 9;
    public int DaysForDoubleEnemyDifficultyBonusesOffset;
    /// <summary>
    /// Night threshold, shifted by the offset, beyond which DifficultyUpActive grants a second
    /// bonus each night.
    /// </summary>
    public int DaysForDoubleEnemyDifficultyBonuses
    {
        get
        {
            return DAYS_FOR_DOUBLE_ENEMY_DIFFICULTY_BONUS + DaysForDoubleEnemyDifficultyBonusesOffset;
        }
    }

    [Header("Hexes")]
    public float MovementSpeedAfterFirstHit = 0;
    public int BloomHealthToGain = 0;
    public bool HasRitual = false;
    public bool HasWraith = false;
    public bool HasBoostedAnimals = false;

    [Header("Enemy Bonuses")]
    public float RareEnemyBonusChance;
    private bool nextEnemyBonusIsRare = false;
    /// <summary>
    /// With no offset this first holds once ten nights are survived, so night 11 is the first to
    /// receive two bonuses.
    /// </summary>
    public bool DifficultyUpActive
    {
        get
        {
            return NightsSurvived > DaysForDoubleEnemyDifficultyBonuses;
        }
    }

    /// <summary>
    /// Exact equality, so it holds only on the last night and is effectively unreachable under the
    /// huge overrides.
    /// </summary>
    public bool IsFinalDay
    {
        get
        {
            return CurrentNight == NightsPerRun;
        }
    }

    /// <summary>
    /// Scaled seconds since the countdown ended; it stops while paused and runs faster at higher
    /// speeds, so night length is measured in game time.
    /// </summary>
    public float TimeSinceCountdownEnded
    {
        get
        {
            return Time.time - lastCountdownEnd;
        }
    }

    public int CurrentEnemyFlatBonusHealth;


    /// <summary>
    /// A night cannot leave WaitingForEnd while this list is non-empty; LivingEnemyUnits hands out
    /// this same list, not a copy.
    /// </summary>
    List<EnemyUnit> livingEnemyUnits = new List<EnemyUnit>();
    public List<EnemyUnit> LivingEnemyUnits
    {
        get
        {
            return this.livingEnemyUnits;
        }
    }

    public float CurrentEnemyFlatBonusMovementSpeed = 0.25f;
    public float CurrentEnemyBonusHealthRatio = 0f;
    public float CurrentEnemyBonusSpeedRatio = 0f;
    public float CurrentEnemyKnockbackReductionRatio = 0f;
    public float CurrentEliteEnemyBonusHealthRatio = 0f;
    public float CurrentEliteEnemyBonusSpeedRatio = 0f;
    public float CurrentBossEnemyBonusHealthRatio = 0f;
    public float CurrentBossEnemyBonusSpeedRatio = 0f;
    /// <summary>
    /// Returning null leaves the normal random selection in charge; a non-null type would bypass it
    /// in GenerateEnemyDifficultyBonus.
    /// </summary>
    private Type difficultyBonusTestType
    {
        get
        {
            return null;
        }
    }

    public int InfestedEliteFliesToSpawn = 1;
    public int BlessedEliteAttacksToResist = 1;
    public const float BASE_METALLIC_DAMAGE_REDUCTION = 0.25f;
    public float MetallicEliteDamageReduction = BASE_METALLIC_DAMAGE_REDUCTION;

    public const float BASE_CHROMATIC_ABILITY_DAMAGE_REDUCTION = 0.5f;
    public float ChromaticEliteAbilityDamageReduction = BASE_CHROMATIC_ABILITY_DAMAGE_REDUCTION;


    public bool HasJumpScare = false;
    public bool HasBoneToPick = false;
    public bool HasLongLost = false;
    public bool HasAlphagoo = false;
    public bool HasHerHighness = false;
    public bool HasTrickOrTreet = false;
    public bool HasDivinity = false;
    public bool HasFortified = false;
    public bool HasIniquity = false;
    public bool HasUnwavering = false;
    public bool HasRavenous = false;
    public bool HasRestorativeElites = false;

    /// <summary>
    /// GetCurrentLevelPhase keeps reporting Uninitialised until Start sets PostDay.
    /// </summary>
    private LevelPhase currentLevelPhase = LevelPhase.Uninitialised;
    public LevelPhase CurrentLevelPhase
    {
        get
        {
            return currentLevelPhase;
        }
    }
    /// <summary>
    /// Countdown or combat; PostDay, Uninitialised and RunOver count as no night.
    /// </summary>
    public bool NightInProgress
    {
        get
        {
            return CurrentLevelPhase == LevelPhase.Countdown || CombatInProgress;
        }
    }
    public bool CombatInProgress
    {
        get
        {
            return (CurrentLevelPhase == LevelPhase.NightInProgress) || (CurrentLevelPhase == LevelPhase.WaitingForEnd);
        }
    }
    /// <summary>
    /// True in every phase except RunOver, including before initialisation.
    /// </summary>
    public bool RunInProgress
    {
        get
        {
            return CurrentLevelPhase != LevelPhase.RunOver;
        }
    }
    /// <summary>
    /// Set by GetCurrentLevelPhase when a night finishes and cleared only by StartDay, so PostDay
    /// persists until the next day is started.
    /// </summary>
    private bool dayHasEnded = false;
    private bool anyEnemyHasSpawned = false;
    private float runStartTime;
    /// <summary>
    /// Cleared only for the duration of BeginEndlessMode.
    /// </summary>
    public bool AFKCanTrigger = true;
    /// <summary>
    /// Pause input is ignored for this many seconds after Awake.
    /// </summary>
    private const float RUN_TIME_BEFORE_PAUSE = 1.5f;

    #region References
    protected RunManager runManager;
    protected InputManager inputManager;
    protected TimeManager timeManager;
    protected EnvironmentManager environmentManager;
    protected EndlessNightmareManager endlessNightmareManager;
    protected ChallengeManager challengeManager;
    protected PausePanel pausePanel;
    protected EndPanel endPanel;
    protected WavesModeManager wavesModeManager;
    #endregion

    #region EnemyInstancePrefabs
    public Blob MegaBlobPrefab;
    public LilBlob LilBlobPrefab;
    public TreedleTwin TreedleTwinPrefab;
    public Skelebob SkelebobPrefab;
    public Skull SkullPrefab;
    public Fly FlyPrefab;
    public Apple ApplePrefab;
    public Monch MonchPrefab;
    public Barricade BarricadePrefab;
    #endregion
    #endregion

    #region Helper Functions
    /// <summary>
    /// Goes negative once the countdown is over; GetCurrentLevelPhase only compares it with zero.
    /// </summary>
    public float TimeUntilCountdownEnds
    {
        get
        {
            return COUNTDOWN_TIME - timeSinceLastDayStartUnscaled;
        }
    }
    /// <summary>
    /// A negative day length yields 100000, so the time check in GetCurrentLevelPhase keeps the
    /// night going.
    /// </summary>
    public float TimeUntilDayEnds
    {
        get
        {
            if (TimePerDay < 0)
            {
                return 100000f;
            }
            return TimePerDay - TimeSinceCountdownEnded;
        }
    }
    #endregion

    #region Life Cycle
    /// <summary>
    /// Caches the other managers and subscribes so that player death or run completion forces
    /// RunOver and an endless nightmare restarts at Countdown. It then applies the game mode now,
    /// or later when RunManager announces it. LockedEnemies must be built from UnlockableEnemies
    /// before the testing flags move entries into the pool.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        runManager = Manager.Get<RunManager>();
        timeManager = Manager.Get<TimeManager>();
        inputManager = Manager.Get<InputManager>();
        environmentManager = Manager.Get<EnvironmentManager>();
        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();
        challengeManager = Manager.Get<ChallengeManager>();
        wavesModeManager = Manager.Get<WavesModeManager>();

        runManager.OnPlayerDied.AddListener(() =>
        {
            SetCurrentPhase(LevelPhase.RunOver);
        });
        runManager.OnRunComplete.AddListener(() =>
        {
            SetCurrentPhase(LevelPhase.RunOver);
        });
        endlessNightmareManager.OnEnlessNightmareBegun.AddListener(() =>
        {
            SetCurrentPhase(LevelPhase.Countdown);
        });

        if (runManager.GameModeIsSet)
        {
            OnGameModeSet(runManager.GameMode);
        }
        else
        {
            runManager.OnGameModeSet.AddListener(OnGameModeSet);
        }

        LockedEnemies = UnlockableEnemies.ToList();
        if (TestAllEnemies)
        {
            AddAllLockedEnemies();
        }
        else
        {
            if (TestingEnemy != null)
            {
                // Only a testing enemy that is still in LockedEnemies is moved here; otherwise
                // SpawnRandomEnemy's override alone brings it in.
                EnemySpawn spawn = LockedEnemies.FirstOrDefault(s => s.Enemy == TestingEnemy);
                if (spawn != null)
                {
                    AddEnemyToSpawnPool(spawn);
                }
            }
        }
        SaveManager.OnSlowModeChanged.AddListener(OnSlowModeChanged);
        pausePanel = Manager.Get<UIManager>().GetPanel<PausePanel>();
        endPanel = Manager.Get<UIManager>().GetPanel<EndPanel>();
        // Marks the start of the window in which TogglePause ignores input.
        runStartTime = Time.time;
    }

    /// <summary>
    /// Standard mode keeps the defaults; any other mode raises the spawn interval and night count
    /// to 100000, so timed waves and completion by night count effectively stop.
    /// </summary>
    private void OnGameModeSet(GameMode game_mode)
    {
        if (game_mode == GameMode.Standard)
        {
            return;
        }
        BaseTimeBetweenEnemySpawns = 100000f;
        NightsPerRunOverride = 100000;
    }

    /// <summary>
    /// Iterates over a snapshot array because AddEnemyToSpawnPool removes each entry from
    /// LockedEnemies while the loop runs.
    /// </summary>
    public void AddAllLockedEnemies()
    {
        EnemySpawn[] enemies = LockedEnemies.ToArray();
        for (int i = 0; i < enemies.Length; i++)
        {
            AddEnemyToSpawnPool(enemies[i]);
        }
    }

    /// <summary>
    /// Waits 0.1 s, then sets PostDay directly rather than through SetCurrentPhase so that no night
    /// is counted, and StartDay restarts the countdown; the next Update reports Countdown and
    /// enters it through SetCurrentPhase.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        currentLevelPhase = LevelPhase.PostDay;
        StartDay();
    }

    /// <summary>
    /// Works out the phase from state, and the first match wins. Uninitialised and RunOver are
    /// sticky, a latched day end gives PostDay, an unfinished countdown gives Countdown, and night
    /// time left gives NightInProgress. After that the night waits until no enemies remain and 1 s
    /// of grace has passed. The last branch also sets dayHasEnded, and Update calls this every
    /// frame.
    /// </summary>
    public LevelPhase GetCurrentLevelPhase()
    {
        if (currentLevelPhase == LevelPhase.Uninitialised)
        {
            return LevelPhase.Uninitialised;
        }
        if (currentLevelPhase == LevelPhase.RunOver)
        {
            return LevelPhase.RunOver;
        }
        if (dayHasEnded)
        {
            return LevelPhase.PostDay;
        }
        if (TimeUntilCountdownEnds > 0f)
        {
            return LevelPhase.Countdown;
        }
        // The Countdown test covers the first frame after the countdown, while lastCountdownEnd
        // still holds an old value until SetCurrentPhase(NightInProgress) stamps it.
        if (currentLevelPhase == LevelPhase.Countdown || TimeUntilDayEnds > 0f)
        {
            return LevelPhase.NightInProgress;
        }
        // Because finalEnemyDeadTime starts below zero, there is at least one WaitingForEnd frame,
        // in which Update stamps the time once the list is empty; for example, a stamp at t = 40
        // gives PostDay from t = 41.
        if (livingEnemyUnits.Count > 0 || finalEnemyDeadTime < 0 || (Time.time - finalEnemyDeadTime) < POST_VICTORY_GRACE_TIME)
        {
            return LevelPhase.WaitingForEnd;
        }
        dayHasEnded = true;
        return LevelPhase.PostDay;
    }

    /// <summary>
    /// Draws a wave size without replacement from a bag holding Min through Max, refilling it when
    /// empty, so each size appears once per cycle; Min 2 and Max 4 give 2, 3 and 4 in random order
    /// before any repeat. Removing by value is enough because each size is in the bag once.
    /// </summary>
    public int GetEnemiesToSpawn()
    {
        if (waveSizePool.Count <= 0)
        {
            waveSizePool = GenerateWaveSizePool();
        }
        int enemiesToSpawn = waveSizePool[UnityEngine.Random.Range(0, waveSizePool.Count)];
        waveSizePool.Remove(enemiesToSpawn);
        return enemiesToSpawn;
    }

    /// <summary>
    /// Kept between nights, so a change to Min or Max takes effect only after the current bag runs
    /// out.
    /// </summary>
    List<int> waveSizePool = new List<int>();

    List<int> GenerateWaveSizePool()
    {
        List<int> newWaveSizePool = new List<int>();
        for (int i = MinEnemiesToSpawn; i <= MaxEnemiesToSpawn; i++)
        {
            newWaveSizePool.Add(i);
        }

        return newWaveSizePool;
    }

    /// <summary>
    /// NightsSurvived is set to 19 so that the PostDay transition counts it to 20 and records the
    /// endless best. In Standard mode, with CurrentNight then 21, the first bonus adds every
    /// remaining locked enemy and spawn intervals shrink at the endless rate. The flag and the huge
    /// override must be set before that transition, or 20 &gt;= NightsPerRun would complete the run
    /// again.
    /// </summary>
    public void BeginEndlessMode()
    {
        AFKCanTrigger = false;
        EndlessModeEnabled = true;
        NightsPerRunOverride = 999999;
        NightsSurvived = 19;
        runManager.EstablishClassLevelAndExperienceRatioAtStartOfMode();
        SetCurrentPhase(LevelPhase.PostDay);
        OnEndlessModeBegun.Invoke();
        AFKCanTrigger = true;
    }

    /// <summary>
    /// Each frame it applies any phase change, advances the countdown, stamps when the last enemy
    /// is gone, spawns waves on the interval and handles pause input.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        LevelPhase new_level_phase = GetCurrentLevelPhase();
        if (currentLevelPhase != new_level_phase)
        {
            SetCurrentPhase(new_level_phase);
        }
        // Unscaled delta keeps the countdown at real-time pace under any time scale, so only the
        // Paused check stops it while the scale is 0.
        if (new_level_phase == LevelPhase.Countdown && !Paused)
        {
            timeSinceLastDayStartUnscaled += Time.unscaledDeltaTime;
        }
        if (new_level_phase == LevelPhase.WaitingForEnd)
        {
            if (livingEnemyUnits.Count == 0)
            {
                if (finalEnemyDeadTime < 0f)
                {
                    finalEnemyDeadTime = Time.time;
                }
            }
        }
        if (new_level_phase == LevelPhase.NightInProgress)
        {
            finalEnemyDeadTime = -1f;
            // Waves fire whenever the interval has passed and fewer than 500 enemies are alive,
            // and stop once WaitingForEnd begins. lastEnemySpawnTime carries over from the
            // previous night, so each night's first wave normally fires on its first
            // NightInProgress frame.
            if (Time.time - lastEnemySpawnTime >= TimeBetweenEnemySpawns && livingEnemyUnits.Count < 500)
            {
                ExecuteEnemySpawn();
            }
        }

        
        if (inputManager.GetPausePressed())
        {
            TogglePause();
        }

        // Back closes the pause menu only while paused, and only once the confirmation popup has
        // finished taking input.
        if (InputManager.TalentedActionSet.Back.WasPressed && Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>().DoneAcceptingInput && Paused)
        {
            TogglePause();

        }
    }

    #region Enemy Control
    /// <summary>
    /// Orders by squared distance to the player, which avoids square roots; returns null when no
    /// enemies are alive.
    /// </summary>
    public EnemyUnit GetClosestEnemyToPlayer()
    {
        return LivingEnemyUnits
            .OrderBy(e => (e.transform.position - runManager.PlayerInstance.transform.position).sqrMagnitude)
            .FirstOrDefault();
    }

    #endregion

    #region Differences for Testing

    #region Pausing
    /// <summary>
    /// Ignored during the first 1.5 s of a run, while the compendium is still taking input, and
    /// after the run is over unless the end panel is shown. Pausing overrides the time scale to 0
    /// and unpausing removes the override; either way OnPauseStateSet is raised.
    /// </summary>
    public void TogglePause()
    {
        if (Time.time - runStartTime < RUN_TIME_BEFORE_PAUSE)
        {
            return;
        }
        if (!pausePanel.CompendiumPanel.DoneAcceptingInput)
        {
            return;
        }
        if (CurrentLevelPhase == LevelPhase.RunOver && !endPanel.Shown)
        {
            return;
        }
        Paused = !Paused;
        if (Paused)
        {

            timeManager.OverrideTimescale(0f);
        }
        else
        {

            timeManager.RemoveTimeScaleOverride();
        }
        OnPauseStateSet.Invoke();
    }

    #endregion

    #region Scaling
    /// <summary>
    /// A SpeedType that is missing from the table makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public float CurrentTimeSpeed { get { return speedTypeTimeScales[CurrentTimeSpeedType]; } }
    Dictionary<SpeedType, float> speedTypeTimeScales = new Dictionary<SpeedType, float>()
    {
        { SpeedType.Normal, 1f },
        { SpeedType.Fast, 1.2f },
        { SpeedType.VeryFast, 1.50f },
        { SpeedType.ExtremelyFast, 2f },
    };

    

    /// <summary>
    /// Steps up by the enum's numeric value, clamped to 0 through 3, so pressing at the top setting
    /// leaves it there.
    /// </summary>
    public void TimeSpeedUp()
    {
        int nextNumericalTimeScale = Mathf.Clamp((int)CurrentTimeSpeedType + 1, 0, 3);
        CurrentTimeSpeedType = (SpeedType)nextNumericalTimeScale;
        RefreshCurrentTimeSpeed();
    }

    /// <summary>
    /// Steps down by numeric value and does not go below 0.
    /// </summary>
    public void TimeSpeedDown()
    {
        int nextNumericalTimeScale = Mathf.Clamp((int)CurrentTimeSpeedType - 1, 0, 4);
        CurrentTimeSpeedType = (SpeedType)nextNumericalTimeScale;
        RefreshCurrentTimeSpeed();
    }
    public void ResetSpeed()
    {
        CurrentTimeSpeedType = SpeedType.Normal;
        RefreshCurrentTimeSpeed();
    }

    /// <summary>
    /// timeManager may still be null if this runs before Awake, so it is fetched on demand; the new
    /// scale goes to TimeManager as its natural scale before OnSpeedChanged is raised.
    /// </summary>
    private void RefreshCurrentTimeSpeed()
    {
        if (timeManager == null)
        {
            timeManager = Get<TimeManager>();
        }
        timeManager.SetNaturalTimeScale(CurrentTimeSpeed);
        OnSpeedChanged.Invoke();
    }

    #endregion

    /// <summary>
    /// Turning slow mode off returns the speed to Normal; turning it on leaves the speed as it is.
    /// </summary>
    private void OnSlowModeChanged()
    {
        if (!SaveManager.GetSlowModeEnabled())
        {
            ResetSpeed();
        }
    }
    #endregion

    #region Flow
    /// <summary>
    /// Logs every transition and announces it through OnLevelPhaseEntered at the end, except a
    /// PostDay entered during an endless nightmare, which returns early without counting a night or
    /// raising the event. Entering NightInProgress stamps lastCountdownEnd, from which
    /// TimeSinceCountdownEnded counts.
    /// </summary>
    private void SetCurrentPhase(LevelPhase level_phase)
    {
        Debug.Log("Setting Level to Phase: " + level_phase);
        currentLevelPhase = level_phase;
        if (level_phase == LevelPhase.NightInProgress)
        {
            lastCountdownEnd = Time.time;
        }
        if (level_phase == LevelPhase.PostDay)
        {
            if (endlessNightmareManager.InProgress)
            {   
                return;
            }
            // The counter advances first, so the saved records and all the scaling below see the
            // new CurrentNight; Waves mode records waves survived, other modes the furthest day,
            // plus the endless best in endless mode.
            NightsSurvived += 1;
            if (runManager.GameMode == GameMode.Waves)
            {
                runManager.CharacterClass.ClassData.SetWavesSurvived(NightsSurvived);
            }
            else
            {
                runManager.CharacterClass.ClassData.SetFurthestDay(NightsSurvived);
                if (EndlessModeEnabled)
                {
                    runManager.CharacterClass.ClassData.SetMostEndlessNightsSurvived(NightsSurvived);
                }
            }

            // Reaching the night count completes the run and skips all scaling; both
            // night-complete events still fire.
            if (NightsSurvived >= NightsPerRun)
            {
                runManager.CompleteRun();
                OnNightPreComplete.Invoke();
                OnNightComplete.Invoke();
            }
            else
            {
                // Cleared so that the slots hold only what this night adds; slot 1 stays null on
                // nights without DifficultyUpActive.
                PreviousEnemyDifficultyBonus0 = null;
                PreviousEnemyDifficultyBonus1 = null;

                // Each helper checks the mode itself: spawn rate and day length apply to Standard
                // only, and health, speed and knockback to Waves only.
                AddStandardSpawnRateIncrease();
                AddStandardDayLengthIncrease();
                AddStandardHealthRatioIncrease();
                AddStandardSpeedRatioIncrease();
                AddStandardKnockbackReduction();
                // DAYS_PER_DIFFICULTY_BONUS is 1, so the modulo always passes and every standard
                // night gets a bonus, plus an index-1 bonus once DifficultyUpActive holds.
                if (runManager.GameMode == GameMode.Standard && CurrentNight % DAYS_PER_DIFFICULTY_BONUS == 0)
                {
                    AddRandomDifficultyBonus();
                    if (DifficultyUpActive)
                    {
                        AddRandomDifficultyBonus(1);
                    }
                }
                OnNightPreComplete.Invoke();
                OnNightComplete.Invoke();
            }
        }
        // When the run ends, the game speed drops back to Normal.
        if (level_phase == LevelPhase.RunOver)
        {
            CurrentTimeSpeedType = SpeedType.Normal;
            RefreshCurrentTimeSpeed();
        }
        OnLevelPhaseEntered.Invoke(level_phase);
    }
    const float WAVES_MODE_KNOCKBACK_REDUCTION = 0.01f;
    const float WAVES_MODE_POST_50_KNOCKBACK_REDUCTION = 0.05f;
    const float SUMMONER_WAVES_MODE_KNOCKBACK_REDUCTION_RATIO = 0.5f;
    /// <summary>
    /// Waves only: adds 0.01 knockback reduction per wave through wave 50 and 0.05 per wave from
    /// wave 51, halved for SummonerClass, so wave 60 as a summoner adds 0.025. The additions
    /// accumulate for the whole run.
    /// </summary>
    private void AddStandardKnockbackReduction()
    {
        if (runManager.GameMode != GameMode.Waves)
        {
            return;
        }
        int post50Waves = CurrentNight - 50;
        float knockbackReductionToAdd = 0f;
        if (post50Waves > 0)
        {
            knockbackReductionToAdd += WAVES_MODE_POST_50_KNOCKBACK_REDUCTION;
        }
        else
        {
            knockbackReductionToAdd += WAVES_MODE_KNOCKBACK_REDUCTION;
        }
        if (runManager.CharacterClass is SummonerClass)
        {
            knockbackReductionToAdd *= SUMMONER_WAVES_MODE_KNOCKBACK_REDUCTION_RATIO;
        }
        CurrentEnemyKnockbackReductionRatio += knockbackReductionToAdd;
    }

    const float WAVES_SPEED_SCALING = 0.02f;
    const float POST_WAVE_50_SPEED_SCALING = 0.25f;
    const float POST_WAVE_50_HEALTH_SCALING = 2f;
    const float BASE_WAVES_MODE_HEALTH_RATIO_INCREASE = 0.1f;
    const float WAVES_MODE_HEALTH_RATIO_INCREASE_PER_TEN_WAVES = 0.15f;
    /// <summary>
    /// Waves only: regular enemies gain 0.02 speed ratio per wave and bosses 0.01; from wave 51,
    /// regular enemies gain a further 0.25 and bosses 0.125 every wave.
    /// </summary>
    void AddStandardSpeedRatioIncrease()
    {
        if (runManager.GameMode != GameMode.Waves)
        {
            return;
        }

        CurrentEnemyBonusSpeedRatio += WAVES_SPEED_SCALING;
        CurrentBossEnemyBonusSpeedRatio += WAVES_MODE_KNOCKBACK_REDUCTION;

        int post50Waves = CurrentNight - 50;
        if (post50Waves > 0)
        {
            CurrentEnemyBonusSpeedRatio += POST_WAVE_50_SPEED_SCALING;
            CurrentBossEnemyBonusSpeedRatio += POST_WAVE_50_SPEED_SCALING / 2f;
        }
    }
    /// <summary>
    /// 0.1 plus 0.15 for every ten full waves completed; for example, 25 completed waves give 0.1 +
    /// 2 × 0.15 = 0.4.
    /// </summary>
    private float wavesModeHealthRatioToAdd
    {
        get
        {
            float healthRatioToAdd = BASE_WAVES_MODE_HEALTH_RATIO_INCREASE;
            float enemyHealthIncrease = Mathf.FloorToInt(wavesModeManager.TotalWavesComplete / 10) * WAVES_MODE_HEALTH_RATIO_INCREASE_PER_TEN_WAVES;

            return healthRatioToAdd + enemyHealthIncrease;
        }
    }
    /// <summary>
    /// Waves only: regular enemies gain the per-wave ratio and bosses half of it. From wave 51 the
    /// regular ratio doubles each wave, compounding, while the boss and elite ratios gain 1 until
    /// they exceed 1 and then double; an elite ratio of 0 goes 1, 2, 4, 8 over four waves.
    /// </summary>
    private void AddStandardHealthRatioIncrease()
    {
        if (runManager.GameMode != GameMode.Waves)
        {
            return;
        }

        CurrentEnemyBonusHealthRatio += wavesModeHealthRatioToAdd;
        CurrentBossEnemyBonusHealthRatio += wavesModeHealthRatioToAdd / 2f;

        int post50Waves = CurrentNight - 50;
        if (post50Waves > 0)
        {
            CurrentEnemyBonusHealthRatio *= POST_WAVE_50_HEALTH_SCALING;
            if (CurrentBossEnemyBonusHealthRatio <= 1)
            {
                CurrentBossEnemyBonusHealthRatio += 1;
            }
            else
            {
                CurrentBossEnemyBonusHealthRatio *= POST_WAVE_50_HEALTH_SCALING;
            }
            if (CurrentEliteEnemyBonusHealthRatio <= 1)
            {
                CurrentEliteEnemyBonusHealthRatio += 1;
            }
            else
            {
                CurrentEliteEnemyBonusHealthRatio *= POST_WAVE_50_HEALTH_SCALING;
            }
        }
    }
    #region Night Updates

    /// <summary>
    /// Standard only: shortens the base spawn interval by 1.5 % per night, or by 5 % in endless
    /// mode; for example, 3 s becomes 2.955 s after one night.
    /// </summary>
    private void AddStandardSpawnRateIncrease()
    {
        if (runManager.GameMode != GameMode.Standard)
        {
            return;
        }
        float modifier = 0.015f;
        if (EndlessModeEnabled)
        {
            modifier = WAVES_MODE_POST_50_KNOCKBACK_REDUCTION;
        }
        BaseTimeBetweenEnemySpawns *= (1f - modifier);
    }

    /// <summary>
    /// Standard only: adds 1.5 s on top of the clamped read and pins the final night at 120 s.
    /// After night 19 of 20, CurrentNight is already 20, so IsFinalDay holds here.
    /// </summary>
    private void AddStandardDayLengthIncrease()
    {
        if (runManager.GameMode != GameMode.Standard)
        {
            return;
        }
        TimePerDay += STANDARD_DAY_LENGTH_INCREASE;
        if (IsFinalDay)
        {
            TimePerDay = FINAL_DAY_DURATION;
        }
    }

    /// <summary>
    /// Type of the most recent bonus from either slot; the next random draw excludes it, so
    /// consecutive random draws differ.
    /// </summary>
    Type previousDifficultyBonusType;
    /// <summary>
    /// BonusIndex is set before the bonus is added, and the bonus is also stored in
    /// PreviousEnemyDifficultyBonus0 or 1 according to its index.
    /// </summary>
    private void AddRandomDifficultyBonus(int index = 0)
    {
        EnemyDifficultyBonus newBonus = GenerateEnemyDifficultyBonus(index);
        newBonus.BonusIndex = index;
        AddEnemyDifficultyBonus(newBonus);
        previousDifficultyBonusType = newBonus.GetType();
        if (index == 0)
        {
            PreviousEnemyDifficultyBonus0 = newBonus;
        }
        else if (index == 1)
        {
            PreviousEnemyDifficultyBonus1 = newBonus;
        }
    }

    /// <summary>
    /// Forced picks come first. On EnemyAdditionsByDay nights the first bonus adds a new enemy
    /// type: the night's testing spawn on nights 2, 11 or 16 when its Enemy is set, otherwise the
    /// listed challenge level. On night 21 it adds all enemies still locked. Otherwise types are
    /// drawn without replacement, excluding the previous type, until one passes
    /// DifficultyBonusIsValid; if none does, an EnemyHealthIncrease is returned.
    /// </summary>
    private EnemyDifficultyBonus GenerateEnemyDifficultyBonus(int index)
    {
        if (difficultyBonusTestType != null)
        {
            return (EnemyDifficultyBonus)Activator.CreateInstance(difficultyBonusTestType);
        }

        if ((index == 0) && (EnemyAdditionsByDay.Exists(e => e.Item1 == CurrentNight)))
        {
            if ((CurrentNight == 2) && (Night2TestingEnemy.Enemy != null))
            {
                return new AddNewEnemyTypeDifficultyBonus() { TargetEnemySpawns = new List<EnemySpawn>() { Night2TestingEnemy } };
            }
            else if ((CurrentNight == 11) && (Night10TestingEnemy.Enemy != null))
            {
                return new AddNewEnemyTypeDifficultyBonus() { TargetEnemySpawns = new List<EnemySpawn>() { Night10TestingEnemy } };
            }
            else if ((CurrentNight == 16) && (Night15TestingEnemy.Enemy != null))
            {
                return new AddNewEnemyTypeDifficultyBonus() { TargetEnemySpawns = new List<EnemySpawn>() { Night15TestingEnemy } };
            }
            else
            {
                ValueTuple<int, EnemyChallengeLevel> testingAdditionInfo = EnemyAdditionsByDay.FirstOrDefault(e => e.Item1 == CurrentNight);
                return new AddNewEnemyTypeDifficultyBonus() { TargetChallengeLevel = testingAdditionInfo.Item2 };
            }
        }
        else if ((index == 0) && (CurrentNight == 21))
        {
            return new AddNewEnemyTypeDifficultyBonus() { TargetEnemySpawns = LockedEnemies.ToList() };
        }

        List<Type> difficultyBonusTypesLeft = AllDifficultyBonusTypes.ToList();
        if (previousDifficultyBonusType != null)
        {
            difficultyBonusTypesLeft.Remove(previousDifficultyBonusType);
        }
        // The rare roll is made once per bonus, so every candidate in this draw is checked against
        // the same rarity rule.
        nextEnemyBonusIsRare = UnityEngine.Random.value < RareEnemyBonusChance;
        EnemyDifficultyBonus difficultyBonus = null;
        while (difficultyBonus == null)
        {
            if (difficultyBonusTypesLeft.Count == 0)
            {
                Debug.LogError("No difficulty bonuses remaining, using backup");
                return new EnemyHealthIncrease();
            }
            Type randomType = difficultyBonusTypesLeft[UnityEngine.Random.Range(0, difficultyBonusTypesLeft.Count)];
            difficultyBonusTypesLeft.Remove(randomType);
            difficultyBonus = (EnemyDifficultyBonus)Activator.CreateInstance(randomType);
            if (!DifficultyBonusIsValid(difficultyBonus, index))
            {
                difficultyBonus = null;
            }
        }

        return difficultyBonus;
    }

    /// <summary>
    /// Allows exactly one rarity per night and slot, and the first rule that applies decides. A
    /// rare roll demands Rare. From night 50, index 0 takes Legendary and index 1 Epic. On nights
    /// 41 to 49, index 0 takes Epic on odd nights and Legendary on even ones, and index 1 Epic.
    /// Nights 35 and 40 take Legendary and Epic. Other nights above 25 take Epic and Rare, so night
    /// 36 index 0 needs Epic. Nights 21 to 25 take Rare, and nights up to 20 take Common.
    /// </summary>
    private bool DifficultyBonusIsValid(EnemyDifficultyBonus difficulty_bonus, int index)
    {
        if (difficulty_bonus.GetType() == difficultyBonusTestType)
        {
            return true;
        }
        if (!difficulty_bonus.CanUseAsRandomDifficultyBonus)
        {
            return false;
        }
        if (nextEnemyBonusIsRare)
        {
            return difficulty_bonus.EnemyBonusRarity == TalentRarity.Rare;
        }
        if (CurrentNight >= 50)
        {
            if (index == 0)
            {
                return difficulty_bonus.EnemyBonusRarity == TalentRarity.Legendary;
            }
            else if (index == 1)
            {
                return difficulty_bonus.EnemyBonusRarity == TalentRarity.Epic;
            }
        }
        if (CurrentNight > 40)
        {
            if (index == 0)
            {
                if (CurrentNight % 2 != 0)
                {
                    return difficulty_bonus.EnemyBonusRarity == TalentRarity.Epic;
                }
                return difficulty_bonus.EnemyBonusRarity == TalentRarity.Legendary;
            }
            else if (index == 1)
            {
                return difficulty_bonus.EnemyBonusRarity == TalentRarity.Epic;
            }
        }
        if (CurrentNight >= 35)
        {
            if ( CurrentNight % 5 == 0)
            {
                if (index == 0)
                {
                    return difficulty_bonus.EnemyBonusRarity == TalentRarity.Legendary;
                }
                else if (index == 1)
                {
                    return difficulty_bonus.EnemyBonusRarity == TalentRarity.Epic;
                }
            }
        }
        if (CurrentNight > 25)
        {
            if (index == 0)
            {
                return difficulty_bonus.EnemyBonusRarity == TalentRarity.Epic;
            }
            else if (index == 1)
            {
                return difficulty_bonus.EnemyBonusRarity == TalentRarity.Rare;
            }
        }
        if (CurrentNight > STANDARD_NIGHTS_PER_RUN)
        {
            return difficulty_bonus.EnemyBonusRarity == TalentRarity.Rare;
        }
        return difficulty_bonus.EnemyBonusRarity == TalentRarity.Common;
    }
    #endregion

    /// <summary>
    /// For every type usable as a random bonus, adds 100 new instances through
    /// AddEnemyDifficultyBonus, so each one's Add runs and is recorded; a first instance is created
    /// only to check eligibility.
    /// </summary>
    public void AddEndGameEnemyDifficultyBonuses()
    {
        List<Type> allDifficultyBonusTypes = AllDifficultyBonusTypes;
        for (int j = 0; j < allDifficultyBonusTypes.Count; j++)
        {
            if (((EnemyDifficultyBonus)Activator.CreateInstance(allDifficultyBonusTypes[j])).CanUseAsRandomDifficultyBonus)
            {
                for (int i = 0; i < 100; i++)
                {
                    EnemyDifficultyBonus bonus = (EnemyDifficultyBonus)Activator.CreateInstance(allDifficultyBonusTypes[j]);
                    if (bonus.CanUseAsRandomDifficultyBonus)
                    {
                        AddEnemyDifficultyBonus(bonus);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the bonus, records it so RemoveAllEnemyDifficultyBonuses can undo it, then announces
    /// it.
    /// </summary>
    public void AddEnemyDifficultyBonus(EnemyDifficultyBonus difficulty_bonus)
    {
        difficulty_bonus.Add();
        EnemyDifficultyBonuses.Add(difficulty_bonus);
        OnEnemyDifficultyBonusAdded.Invoke(difficulty_bonus);
    }
    /// <summary>
    /// Calls Remove on every recorded bonus in the order they were added, then clears the list.
    /// </summary>
    public void RemoveAllEnemyDifficultyBonuses()
    {
        for (int i = 0; i < EnemyDifficultyBonuses.Count; i++)
        {
            EnemyDifficultyBonuses[i].Remove();
        }
        EnemyDifficultyBonuses.Clear();

    }
    /// <summary>
    /// The weighted enemy bag is not rebuilt here, so the new type can be drawn only after the
    /// current bag is used up.
    /// </summary>
    public void AddEnemyToSpawnPool(EnemySpawn enemy_spawn)
    {
        EnemySpawn newSpawn = enemy_spawn;
        CurrentEnemies.Add(newSpawn);
        LockedEnemies.Remove(newSpawn);
    }


    #region Difficulty Bonuses

    public EnemyDifficultyBonus PreviousEnemyDifficultyBonus0;
    public EnemyDifficultyBonus PreviousEnemyDifficultyBonus1;

    public void AddEnemyHealthUpgrade(float health_ratio)
    {
        CurrentEnemyBonusHealthRatio += health_ratio;
        Debug.Log("Added enemy health upgrade");
    }
    #endregion

    public class EnemyDifficultyBonusEvent : UnityEvent<EnemyDifficultyBonus> { }
    public const int MAX_ENEMY_DAMAGE_BONUS = 15;
    public int EnemyDamageBonus = 0;
    public float EnemyDamageBonusRatio = 1f;
    public float EnemyEliteProbability = 0f;

    /// <summary>
    /// Spawns one wave whose size comes from the wave-size bag, or 1 under TestSingleEnemySpawn,
    /// which also blocks every call after the first. A shared copy of the spawnpoints lets each
    /// point be used once per wave, and the time is stamped even when some enemies found no point.
    /// </summary>
    public void ExecuteEnemySpawn()
    {
        if (TestSingleEnemySpawn && anyEnemyHasSpawned)
        {
            return;
        }
        int spawnCount = TestSingleEnemySpawn ? 1 : GetEnemiesToSpawn();
        List<Spawnpoint> available_spawnpoints = Spawnpoints.ToList();
        for (int i = 0; i < spawnCount; i++)
        {
            SpawnRandomEnemy(available_spawnpoints);
        }
        lastEnemySpawnTime = Time.time;
        anyEnemyHasSpawned = true;
    }

    List<EnemyUnit> enemyUnitPool = new List<EnemyUnit>();

    /// <summary>
    /// Builds a weighted bag in which each entry gets weight divided by the smallest weight copies,
    /// rounded; weights 2 and 6 give 1 and 3 copies, so the second type fills three quarters of the
    /// bag. CurrentEnemies must not be empty, or GetRandomEnemyUnit has nothing to index.
    /// </summary>
    List<EnemyUnit> GenerateNewEnemyUnitPool()
    {
        List<EnemyUnit> newEnemyUnitPool = new List<EnemyUnit>();
        float minimumEnemyWeight = 999f;
        foreach (float weight in CurrentEnemies.Select(e => e.ProbabilityWeight))
        {
            if (weight < minimumEnemyWeight)
            {
                minimumEnemyWeight = weight;
            }
        }
        for (int i = 0; i < CurrentEnemies.Count; i++)
        {
            EnemySpawn enemySpawn = CurrentEnemies[i];
            for (int j = 0; j < Mathf.RoundToInt(enemySpawn.ProbabilityWeight / minimumEnemyWeight); j++)
            {
                newEnemyUnitPool.Add(enemySpawn.Enemy);
            }
        }

        return newEnemyUnitPool;
    }

    /// <summary>
    /// Draws without replacement and refills when empty, so over one bag each type comes up exactly
    /// its share of times. Remove drops the first matching reference, which is enough because the
    /// copies of a type are the same prefab.
    /// </summary>
    public EnemyUnit GetRandomEnemyUnit()
    {
        if (enemyUnitPool.Count <= 0)
        {
            enemyUnitPool = GenerateNewEnemyUnitPool();
        }
        EnemyUnit newEnemyUnit = enemyUnitPool[UnityEngine.Random.Range(0, enemyUnitPool.Count)];
        enemyUnitPool.Remove(newEnemyUnit);
        return newEnemyUnit;
    }

    /// <summary>
    /// A bag entry is used up even when a testing enemy replaces it. Only spawnpoints facing a
    /// direction in the prefab's ValidDirections qualify; if none are left the enemy is skipped,
    /// and the chosen point is removed from the wave's list so that no two enemies share it.
    /// </summary>
    public void SpawnRandomEnemy(List<Spawnpoint> available_spawnpoints)
    {
        EnemyUnit enemy_prefab = GetRandomEnemyUnit();

        if (TestingEnemy != null)
        {
            if ((TestingEnemyTwo != null) && (UnityEngine.Random.value < 0.5f))
            {
                enemy_prefab = TestingEnemyTwo;
            }
            else
            {
                enemy_prefab = TestingEnemy;
            }
        }
        List<Spawnpoint> corresponding_spawnpoints = available_spawnpoints.Where(s => enemy_prefab.ValidDirections.Contains(s.FaceDirection)).ToList();
        if (corresponding_spawnpoints.Count == 0)
        {
            return;
        }
        Spawnpoint spawn_point = corresponding_spawnpoints[UnityEngine.Random.Range(0, corresponding_spawnpoints.Count)];
        available_spawnpoints.Remove(spawn_point);

        EliteTraitType eliteTraitType = GetNaturalEliteTraitType();
        SpawnEnemyAtSpawnPoint(enemy_prefab, spawn_point, eliteTraitType);
    }

    /// <summary>
    /// A testing trait, including Random, overrides the roll; otherwise EnemyEliteProbability is
    /// the chance of a random elite trait, so 0.1 makes about one enemy in ten elite.
    /// </summary>
    private EliteTraitType GetNaturalEliteTraitType()
    {

        if (TestingEliteTrait != EliteTraitType.None)
        {
            if (TestingEliteTrait == EliteTraitType.Random)
            {
                return EliteTraitType.Random;
            }
            return TestingEliteTrait;
        }
        bool eliteButNormal = UnityEngine.Random.value < EnemyEliteProbability;
        if (eliteButNormal)
        {
            return EliteTraitType.Random;
        }
        else
        {
            return EliteTraitType.None;
        }
    }
    #endregion

    #region Enemy Summoning

    /// <summary>
    /// Creates the enemy under the environment's game parent at the spawnpoint, faces it the
    /// spawnpoint's way and applies the trait, with Random asking the enemy to choose its own;
    /// AddEnemy then tracks it so it holds the night open.
    /// </summary>
    public EnemyUnit SpawnEnemyAtSpawnPoint(EnemyUnit enemy_prefab, Spawnpoint spawnpoint, EliteTraitType elite_trait = EliteTraitType.None)
    {
        EnemyUnit newEnemy = Instantiate(enemy_prefab);
        newEnemy.transform.SetParent(environmentManager.GameParent.transform);
        newEnemy.transform.position = spawnpoint.transform.position;
        newEnemy.SetFacingDirection(spawnpoint.FaceDirection);
        if (elite_trait != EliteTraitType.None)
        {
            if (elite_trait == EliteTraitType.Random)
            {
                newEnemy.SetToRandomEliteTrait();
            }
            else
            {
                newEnemy.SetToEliteTrait(elite_trait);
            }
        }
        AddEnemy(newEnemy);
        return newEnemy;
    }

    /// <summary>
    /// Tracks the unit and listens for its death. Only units whose allegiance is Enemy leave the
    /// list, and OnEnemyKilled is raised unless the death was self-inflicted. The listener is an
    /// anonymous lambda, so it cannot be removed by reference later.
    /// </summary>
    public void AddEnemy(EnemyUnit unit)
    {
        livingEnemyUnits.Add(unit);
        OnEnemyAdded.Invoke(unit);

        unit.OnUnitDied.AddListener((u) =>
        {
            if (u.Allegiance == Allegiance.Enemy)
            {
                EnemyUnit e = (EnemyUnit)u;
                livingEnemyUnits.Remove(e);
                if (!e.DeathWasSelfInflicted)
                {
                    OnEnemyKilled.Invoke(u);
                }
            }
        });
    }

    /// <summary>
    /// Stops the unit counting toward the night's end without killing it and without raising
    /// OnEnemyKilled.
    /// </summary>
    public void RemoveEnemyRequirement(EnemyUnit unit)
    {
        livingEnemyUnits.Remove(unit);
    }
    /// <summary>
    /// Copies the live object rather than its prefab, so the clone starts at the original's
    /// position, then copies its stats and is tracked like any other spawn.
    /// </summary>
    public EnemyUnit CloneEnemyUnit(EnemyUnit clone_target)
    {
        GameObject obj = Instantiate(clone_target.gameObject);
        EnemyUnit enemy_clone = obj.GetComponent<EnemyUnit>();
        enemy_clone.CloneStats(clone_target);
        AddEnemy(enemy_clone);
        return enemy_clone;
    }
    #endregion

    #region Spawning and Deleting
    /// <summary>
    /// Clears the latched day end and restarts the countdown, so the next Update reports Countdown
    /// unless the run is over.
    /// </summary>
    public void StartDay()
    {
        dayHasEnded = false;
        lastDayStartUnscaledTime = Time.unscaledTime;
        timeSinceLastDayStartUnscaled = 0f;
    }
    /// <summary>
    /// Kills every tracked enemy, forces NightInProgress (which stamps lastCountdownEnd), then
    /// moves that stamp back by a full day and marks the countdown done. The next Update finds no
    /// time left and reports WaitingForEnd; with the list empty, PostDay follows after the 1 s
    /// grace.
    /// </summary>
    public void SkipNight()
    {

        KillAllEnemies();
        if (currentLevelPhase != LevelPhase.NightInProgress)
        {
            SetCurrentPhase(LevelPhase.NightInProgress);
        }
        lastDayStartUnscaledTime -= (TimePerDay + POST_VICTORY_GRACE_TIME);
        timeSinceLastDayStartUnscaled = COUNTDOWN_TIME;
        lastCountdownEnd -= TimePerDay;
    }
    /// <summary>
    /// Iterates over a snapshot because a death can remove the enemy from livingEnemyUnits through
    /// the listener that AddEnemy registers.
    /// </summary>
    public void KillAllEnemies()
    {
        foreach (EnemyUnit enemy in livingEnemyUnits.ToArray())
        {
            enemy.Die(true);
        }
    }

    public class LevelPhaseEvent : UnityEvent<LevelPhase> { }

    #endregion

    #endregion
}
