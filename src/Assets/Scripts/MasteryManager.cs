/*
 * Applies the mastery difficulty level or the enabled relics when a run starts, and records
 * unlocks when the run completes. Start reads the saved game mode. Standard adds the first N
 * bonuses from a fixed 30-entry list, and Waves initialises the relics enabled for the class. Both
 * steps are skipped during a challenge, whose own settings are applied first. On completion, a
 * challenge is marked completed; otherwise the played level is saved and a bonus unlock is tried
 * before the regular next-level unlock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MasteryManager : Manager
{
    private RunManager runManager;
    private LevelManager levelManager;
    private SaveManager saveManager;
    private ChallengeManager challengeManager;

    /// <summary>
    /// Relics initialised for this run, in the class's relic order; filled only in Waves mode
    /// outside a challenge.
    /// </summary>
    public List<Relic> RelicsEnabledForRun = new List<Relic>();

    /// <summary>
    /// Built on first request and then reused, so the same bonus instances are returned every time.
    /// </summary>
    private List<EnemyDifficultyBonus> enemyDifficultyBonusesForMastery = null;

    /// <summary>
    /// Set, together with raising OnMasteryApplied, once Start has applied Standard or Waves
    /// settings; other modes leave it false.
    /// </summary>
    public bool MasteryIsApplied = false;
    public const int MAXIMUM_MASTERY_LEVEL = 30;
    public UnityEvent OnMasteryApplied = new UnityEvent();

    /// <summary>
    /// Entry i is the bonus added for mastery level i + 1, so a run at level N applies entries 0 to
    /// N − 1.
    /// </summary>
    public List<EnemyDifficultyBonus> GetEnemyBonusesForMastery()
    {
        if (enemyDifficultyBonusesForMastery == null)
        {
            enemyDifficultyBonusesForMastery = GenerateEnemyDifficultyBonusesForMastery();
        }

        return enemyDifficultyBonusesForMastery;
    }

    /// <summary>
    /// The index is the mastery level minus one and must line up with MasteryLevelNames and
    /// MasteryLevelDescriptions. Kinds recur with the constructor flag set on later repeats; for
    /// example, level 14 is ScalingLongerDays(true).
    /// </summary>
    private List<EnemyDifficultyBonus> GenerateEnemyDifficultyBonusesForMastery()
    {
        List<EnemyDifficultyBonus > to_return = new List<EnemyDifficultyBonus>();

        // M1
        to_return.Add(new ScalingLongerDays());

        // M2
        to_return.Add(new ScalingEnemyEliteChanceIncrease());

        // M3
        to_return.Add(new MysteryTalentChance());

        // M4
        to_return.Add(new LoseHealthDifficultyBonus());

        // M5
        to_return.Add(new EnemySpawnIncrease());

        // M6
        to_return.Add(new ScalingEnemySpeedUp());

        // M7
        to_return.Add(new ScalingLongerDays());

        // M8
        to_return.Add(new ScalingSpawnRateIncrease());

        // M9
        to_return.Add(new ScalingEnemyHealthIncrease());

        // M10
        to_return.Add(new MoreEnemyTypes());

        // M11
        to_return.Add(new ScalingSpawnRateIncrease(true));

        // M12
        to_return.Add(new LoseHealthDifficultyBonus());

        // M13
        to_return.Add(new MysteryTalentChance());

        // M14
        to_return.Add(new ScalingLongerDays(true));

        // M15
        to_return.Add(new ScalingSpawnRateIncrease(true));

        // M16
        to_return.Add(new ScalingEnemyEliteChanceIncrease(true));

        // M17
        to_return.Add(new ScalingEnemySpeedUp(true));

        // M18
        to_return.Add(new ScalingEnemyHealthIncrease(true));

        // M19
        to_return.Add(new ScalingSpawnRateIncrease(true));

        // M20
        to_return.Add(new StrongerElitesDifficultyBonus());

        // M21
        to_return.Add(new ScalingEnemyEliteChanceIncrease(true));

        // M22
        to_return.Add(new ScalingEnemyHealthIncrease(true));

        // M23
        to_return.Add(new MysteryTalentChance());

        // M24
        to_return.Add(new ScalingEnemySpeedUp(true));

        // M25
        to_return.Add(new DoubleEnemyBonusesDaysReduced());

        // M26
        to_return.Add(new RestorativeElitesDifficultyBonus());

        // M27
        to_return.Add(new ScalingKnockbackReductionBonus());

        // M28
        to_return.Add(new BarricadesAppearDifficultyBonus());

        // M29
        to_return.Add(new StrongerElitesDifficultyBonus());

        // M30
        to_return.Add(new BossesInvadeDifficultyBonus());

        return to_return;
    }

    private static string GetLocalizedValue(string localized_value)
    {
        return Manager.Get<LocalizationManager>().GetLocalizedValue(localized_value);
    }

    /// <summary>
    /// Builds localization keys such as "Mastery-LongerNights-Name".
    /// </summary>
    private static string GetMasteryName(string reference)
    {
        return GetLocalizedValue("Mastery-" + reference + "-Name");
    }

    private static string GetMasteryDescription(string reference)
    {
        return GetLocalizedValue("Mastery-" + reference + "-Description");
    }

    /// <summary>
    /// Thirty names parallel to the bonus list; index 13, which is level 14, uses the
    /// LongerNightsN10 key to match ScalingLongerDays(true). Each call looks the localized text up
    /// again.
    /// </summary>
    public static List<string> MasteryLevelNames()
    {
        List<string> to_return = new List<string>();

        to_return.Add(GetMasteryName("LongerNights"));

        to_return.Add(GetMasteryName("MoreElites"));

        to_return.Add(GetMasteryName("MysteryTalents"));

        to_return.Add(GetMasteryName("LessHealthPoints"));

        to_return.Add(GetMasteryName("BiggerWaves"));

        to_return.Add(GetMasteryName("FasterEnemies"));

        to_return.Add(GetMasteryName("LongerNights"));

        to_return.Add(GetMasteryName("MoreEnemies"));

        to_return.Add(GetMasteryName("LargerEnemies"));

        to_return.Add(GetMasteryName("MoreEnemyTypes"));

        to_return.Add(GetMasteryName("MoreEnemies"));

        to_return.Add(GetMasteryName("LessHealthPoints"));

        to_return.Add(GetMasteryName("MysteryTalents"));

        to_return.Add(GetMasteryName("LongerNightsN10"));

        to_return.Add(GetMasteryName("MoreEnemies"));

        to_return.Add(GetMasteryName("MoreElites"));

        to_return.Add(GetMasteryName("FasterEnemies"));

        to_return.Add(GetMasteryName("LargerEnemies"));

        to_return.Add(GetMasteryName("MoreEnemies"));

        to_return.Add(GetMasteryName("StrongerElites"));

        to_return.Add(GetMasteryName("MoreElites"));

        to_return.Add(GetMasteryName("LargerEnemies"));

        to_return.Add(GetMasteryName("MysteryTalents"));

        to_return.Add(GetMasteryName("FasterEnemies"));

        to_return.Add(GetMasteryName("MoreEnemyBonuses"));

        to_return.Add(GetMasteryName("RestorativeElites"));

        to_return.Add(GetMasteryName("LessKnockback"));

        to_return.Add(GetMasteryName("BarricadesAppear"));

        to_return.Add(GetMasteryName("StrongerElites"));

        to_return.Add(GetMasteryName("BossesInvade"));

        return to_return;
    }

    /// <summary>
    /// Parallel to MasteryLevelNames, but with N10 keys at more positions. For example, index 10
    /// uses MoreEnemiesN10 here while its name key is MoreEnemies.
    /// </summary>
    public static List<string> MasteryLevelDescriptions()
    {
        List<string> to_return = new List<string>();

        to_return.Add(GetMasteryDescription("LongerNights"));

        to_return.Add(GetMasteryDescription("MoreElites"));

        to_return.Add(GetMasteryDescription("MysteryTalents"));

        to_return.Add(GetMasteryDescription("LessHealthPoints"));

        to_return.Add(GetMasteryDescription("BiggerWaves"));

        to_return.Add(GetMasteryDescription("FasterEnemies"));

        to_return.Add(GetMasteryDescription("LongerNights"));

        to_return.Add(GetMasteryDescription("MoreEnemies"));

        to_return.Add(GetMasteryDescription("LargerEnemies"));

        to_return.Add(GetMasteryDescription("MoreEnemyTypes"));

        to_return.Add(GetMasteryDescription("MoreEnemiesN10"));

        to_return.Add(GetMasteryDescription("LessHealthPoints"));

        to_return.Add(GetMasteryDescription("MysteryTalents"));

        to_return.Add(GetMasteryDescription("LongerNightsN10"));

        to_return.Add(GetMasteryDescription("MoreEnemiesN10"));

        to_return.Add(GetMasteryDescription("MoreElitesN10"));

        to_return.Add(GetMasteryDescription("FasterEnemiesN10"));

        to_return.Add(GetMasteryDescription("LargerEnemiesN10"));

        to_return.Add(GetMasteryDescription("MoreEnemiesN10"));

        to_return.Add(GetMasteryDescription("StrongerElites"));

        to_return.Add(GetMasteryDescription("MoreElitesN10"));

        to_return.Add(GetMasteryDescription("LargerEnemiesN10"));

        to_return.Add(GetMasteryDescription("MysteryTalents"));

        to_return.Add(GetMasteryDescription("FasterEnemiesN10"));

        to_return.Add(GetMasteryDescription("MoreEnemyBonuses"));

        to_return.Add(GetMasteryDescription("RestorativeElites"));

        to_return.Add(GetMasteryDescription("LessKnockback"));

        to_return.Add(GetMasteryDescription("BarricadesAppear"));

        to_return.Add(GetMasteryDescription("StrongerElites"));

        to_return.Add(GetMasteryDescription("BossesInvade"));

        return to_return;
    }

    void Start()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        saveManager = Manager.Get<SaveManager>();
        challengeManager = Manager.Get<ChallengeManager>();
        runManager.OnRunComplete.AddListener(OnRunComplete);

        // Challenge settings are applied before the mode-specific settings below.
        if (challengeManager.ChallengeIsInProgress)
        {
            challengeManager.CurrentChallenge.ApplyRunSettings();
        }

        // The mode comes from the save. Any mode other than Standard or Waves leaves
        // MasteryIsApplied false and never raises OnMasteryApplied.
        if (SaveManager.GetPreviouslySelectedGameMode() == GameMode.Standard)
        {
            ApplyStandardRunSettings();
        }
        else if (SaveManager.GetPreviouslySelectedGameMode() == GameMode.Waves)
        {
            ApplyWavesRunSettings();
        }
    }

    private void ApplyStandardRunSettings()
    {
        // A challenge suppresses the mastery bonuses, but MasteryIsApplied is still set and the
        // event still fires.
        if (!challengeManager.ChallengeIsInProgress)
        {
            AddMasteryBonusesForCurrentMasteryLevel();
        }

        MarkMasteryApplied();
    }

    private void ApplyWavesRunSettings()
    {
        if (!challengeManager.ChallengeIsInProgress)
        {
            AddEnabledRelics();
        }

        MarkMasteryApplied();
    }

    private void MarkMasteryApplied()
    {
        MasteryIsApplied = true;
        OnMasteryApplied.Invoke();
    }

    private void AddEnabledRelics()
    {
        // ClassData.RelicsEnabled is read at the same index as this list, so it needs at least as
        // many entries, in the same order.
        List<Relic> all_relics = runManager.CharacterClass.GetRelics(true);

        for (int i = 0; i < all_relics.Count; i++)
        {
            if (runManager.CharacterClass.ClassData.RelicsEnabled[i])
            {
                all_relics[i].InitialiseForCombatAndApply();
                RelicsEnabledForRun.Add(all_relics[i]);
            }
        }
    }

    private void AddMasteryBonusesForCurrentMasteryLevel()
    {
        // Copies the saved level into the run, so the completion checks later compare against the
        // level actually played.
        runManager.MasteryLevel = SaveManager.GetPreviouslySelectedMasteryLevel();

        int mastery_level = runManager.MasteryLevel;

        // The level must be between 0 and MAXIMUM_MASTERY_LEVEL because the list holds exactly 30
        // bonuses. Level 3 adds ScalingLongerDays, ScalingEnemyEliteChanceIncrease and
        // MysteryTalentChance.
        for (int i = 0; i < mastery_level; i++)
        {
            EnemyDifficultyBonus mastery_bonus = GetEnemyBonusesForMastery()[i];
            // This flags the shared cached instance itself, so the flag persists for any later use
            // of the same object.
            mastery_bonus.AddedByMastery = true;
            levelManager.AddEnemyDifficultyBonus(mastery_bonus);
        }
    }

    public bool VictoryCanUnlockNewMasteryLevel()
    {
        int highest_mastery_level_completed = SaveManager.GetHighestMasteryLevelUnlocked();
        // True only when the played level equals the highest unlocked level and the next level is
        // at most 30. With highest 5, played 5 and next 6, the result is true; with played 4, it
        // is false.
        return (runManager.MasteryLevel == highest_mastery_level_completed) && !(runManager.NextMasteryLevel > MAXIMUM_MASTERY_LEVEL);
    }

    public bool LowHitVictoryCanUnlockBonusMasteryLevel()
    {
        // True while the bonus target exceeds the highest unlocked level and is at most 30. A
        // target of 8 with highest 6 is true.
        return (SaveManager.GetHighestMasteryLevelUnlocked() < runManager.NextBonusUnlockMasteryLevel && !(runManager.NextBonusUnlockMasteryLevel > MAXIMUM_MASTERY_LEVEL));
    }

    public bool ChallengeRewardWillUnlock()
    {
        // Needs a current challenge; true while its reference is absent from the saved list of
        // completed challenges.
        return !SaveManager.GetChallengesCompleted().Contains(challengeManager.CurrentChallenge.ChallengeReference);
    }

    private void OnRunComplete()
    {
        // A challenge run records only the challenge and leaves mastery progress untouched.
        if (challengeManager.ChallengeIsInProgress)
        {
            SaveManager.SetChallengeCompleted(challengeManager.CurrentChallenge);
        }
        else
        {
            MarkCurrentMasteryComplete();

            // The regular unlock runs only when no bonus unlock happened, so one completion
            // unlocks at most one level.
            if (!TryUnlockBonusMasteryLevel())
            {
                TryUnlockNextMasteryLevel();
            }
        }
    }

    public void MarkCurrentMasteryComplete()
    {
        // Saves the level just played, whether or not anything gets unlocked.
        SaveManager.SetHighestMasteryLevelCompleted(runManager.MasteryLevel);
    }

    public bool TryUnlockNextMasteryLevel()
    {
        if (!VictoryCanUnlockNewMasteryLevel())
        {
            return false;
        }

        int new_mastery_level = runManager.NextMasteryLevel;

        SaveManager.SetHighestMasteryLevelUnlocked(new_mastery_level);
        // Unlocking also preselects the new level for the next run.
        SaveManager.SetPreviouslySelectedMasteryLevel(new_mastery_level);

        return true;
    }

    public bool TryUnlockBonusMasteryLevel()
    {
        if (!LowHitVictoryCanUnlockBonusMasteryLevel())
        {
            return false;
        }

        // A bonus unlock needs both the level check above and the run's
        // ShouldUnlockBonusMasteryLevel flag.
        if (!runManager.ShouldUnlockBonusMasteryLevel)
        {
            return false;
        }

        int new_mastery_level = runManager.NextBonusUnlockMasteryLevel;

        SaveManager.SetHighestMasteryLevelUnlocked(new_mastery_level);
        SaveManager.SetPreviouslySelectedMasteryLevel(new_mastery_level);

        return true;
    }
}
