using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Copies its balance fields onto LevelManager when the mode starts and periodically saves the
/// survival time.
/// </summary>
public class EndlessNightmareManager : Manager
{
    // Initial balance points:
    // - High chance of elite enemies
    // - Standard monster set but spawns 1 more variant of each monster
    // - Increased health for enemies (x2.5)
    // - Reduced movement speed for enemies
    // - Faster enemy spawns
    // - Faster day phase
    [Header("Balance Data")]
    public float TimeBetweenEnemySpawns = 0.5f;
    public float EnemyEliteProbability = 0.25f;
    public int MinEnemiesToSpawn = 2;
    public int MaxEnemiesToSpawn = 2;
    public float EnemyBonusSpeedRatio = 1f;
    public float CurrentEnemyBonusHealthRatio = 2.5f;

    // Max mastery class this mode supports
    // When a class surpases its mastery level, mastery progress will not increase anymore.
    // This is to prevent frustrating progress lost due to discarded balance changes affecting lvl 10+
    // of a class above the mastery tier the mode is made for
    public const int MASTERY_LEVEL_FOR_ENDLESS_NIGHTMARE = 10;

    // Events
    public UnityEvent OnEnlessNightmareBegun = new UnityEvent();

    [Header("Run Data")]
    public bool HasComplete = false;
    public bool InProgress = false;
    /// <summary>
    /// -1 means no night has started yet, so Update does nothing.
    /// </summary>
    private float timeStarted = -1;
    public int TimeElapsed;
    /// <summary>
    /// Starts at 0, so the first save can happen once Time.time reaches 5.
    /// </summary>
    private float lastEndlessNightmareProgressSave;
    private const float TIME_BETWEEN_ENDLESS_NIGHTMARE_PROGRESS_SAVES = 5;

    // References
    private LevelManager levelManager;
    private RunManager runManager;

    // Properties
    public List<(Type difficulty_type, int count)> AddedEnemyBonusTypes
    {
        get
        {
            // A new list is built on every get. AddScalingDifficultyBonuses reads it again on each
            // outer iteration. In total, 4+3+2+2+1+1+1 = 14 bonus instances are added.
            List<(Type difficulty_type, int count)> list = new List<(Type difficulty_type, int count)>();

            list.Add((typeof(EnemyHealthUpOverTimeDifficultyBonus), 4));
            list.Add((typeof(EnemySpeedUpOverTimeDifficultyBonus), 3));
            list.Add((typeof(EnemyEliteChanceUpOverTimeDifficultyBonus), 2));
            list.Add((typeof(EnemySpawnCountUpOverTimeDifficultyBonus), 2));
            list.Add((typeof(EnemySpawnRateUpOverTimeDifficultyBonus), 1));
            list.Add((typeof(EnemyKnockbackDownOverTimeDifficultyBonus), 1));
            list.Add((typeof(EnemyDamageUpOverTimeDifficultyBonus), 1));

            return list;
        }
    }
    protected override void Awake()
    {
        base.Awake();

        levelManager = Manager.Get<LevelManager>();
        runManager = Manager.Get<RunManager>();
    }

    public void StartEndlessNightmareMode()
    {
        // Must run first: it removes all difficulty bonuses, which would also wipe the scaling
        // ones if they were added earlier.
        LevelAllDifficultyFactors();
        AddScalingDifficultyBonuses();
        InProgress = true;
        // Not guarded, so starting the mode twice subscribes twice.
        runManager.OnPlayerDied.AddListener(OnPlayerDied);

        runManager.EstablishClassLevelAndExperienceRatioAtStartOfMode();
        
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);

        OnEnlessNightmareBegun.Invoke();
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress) { return; }

        // Reset on every NightInProgress entry, so TimeElapsed counts from the latest night start.
        timeStarted = Time.time;
    }

    public void OnPlayerDied()
    {
        InProgress = false;
        HasComplete = true;
    }

    protected override void Update()
    {
        base.Update();

        if (!InProgress || timeStarted < 0) { return; }

        // Whole seconds, so 12.7 s becomes 12.
        TimeElapsed = Mathf.FloorToInt(Time.time - timeStarted);

        // Don't save progress until it has happened for some time
        if (Time.time - lastEndlessNightmareProgressSave < TIME_BETWEEN_ENDLESS_NIGHTMARE_PROGRESS_SAVES) { return; }

        // Saved at most once every 5 s, so up to 5 s of survival before death may not be saved
        // here.
        runManager.CharacterClass.ClassData.SetEndlessNightmareSurvived(TimeElapsed);
        lastEndlessNightmareProgressSave = Time.time;
    }

    private void LevelAllDifficultyFactors()
    {
        levelManager.RemoveAllEnemyDifficultyBonuses();

        levelManager.BaseTimeBetweenEnemySpawns = TimeBetweenEnemySpawns;
        levelManager.MinEnemiesToSpawn = MinEnemiesToSpawn;
        levelManager.MaxEnemiesToSpawn = MaxEnemiesToSpawn;
        levelManager.EnemyEliteProbability = EnemyEliteProbability;
        levelManager.TimePerDay = -1;
        levelManager.CurrentEnemyBonusSpeedRatio = EnemyBonusSpeedRatio;
        levelManager.CurrentEnemyBonusHealthRatio = CurrentEnemyBonusHealthRatio;
        levelManager.CurrentEliteEnemyBonusHealthRatio = 0;
        levelManager.CurrentEliteEnemyBonusSpeedRatio = 0;

        levelManager.AddAllLockedEnemies();
    }
    private void AddScalingDifficultyBonuses()
    {
        for (int i = 0; i < AddedEnemyBonusTypes.Count; i += 1)
        {
            (Type difficulty_type, int count) difficulty = AddedEnemyBonusTypes[i];

            for (int j = 0; j < difficulty.count; j += 1)
            {
                // Each type needs a public parameterless constructor and must derive from
                // EnemyDifficultyBonus, or this throws.
                var bonus_instance = (EnemyDifficultyBonus)Activator.CreateInstance(difficulty.difficulty_type);
                levelManager.AddEnemyDifficultyBonus(bonus_instance);
            }
        }
    }
}
