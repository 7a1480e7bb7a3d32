/*
 * Mirrors locally saved achievement progress to Steam. Gameplay code calls the Try methods, which
 * update the save data and set a pending flag only when the save reports a change. Update then
 * runs at most one verification per 2.5 seconds of game time. Each verification pushes every saved
 * statistic and every locally unlocked achievement to Steam and stores the stats. Update also
 * recomputes each frame whether tracking is disabled: it turns off during play when slow mode is
 * on and stays off until the game state leaves InGame.
 */
using UnityEngine;
using Steamworks;
using DG.Tweening;
using System;
using InControl;

public class AchievementsManager : PersistentManager
{
    #region Fields and Properties
    private const float MINIMUM_TIME_BETWEEN_ACHIEVEMENT_VERIFICATIONS = 2.5f;

    /// <summary>
    /// Starts at -1, so the first verification can run once Time.time exceeds 1.5 (1.5 minus -1 is
    /// exactly 2.5, which is not yet greater).
    /// </summary>
    private float lastAchievementVerification = -1f;

    private bool achievementsDisabledThisRun;
    public bool AchievementsEnabled { get { if (achievementsDisabledThisRun) return false; return true; } }

    private bool achievementVerifyPending;


    private GameFlowManager gameFlowManager;
    private ChallengeManager challengeManager;

    #endregion

    #region Unity Callbacks

    protected override void Awake()
    {
        base.Awake();

        gameFlowManager = Manager.Get<GameFlowManager>();
        challengeManager = Manager.Get<ChallengeManager>();
    }

    protected override void Update()
    {
        base.Update();

        UpdateAchievementAvailability();

        // A burst of unlocks within the window collapses into one Steam sync. The flag stays set
        // until the gap has passed, so after a sync at 10.0 the next can run only after 12.5.
        if (achievementVerifyPending && Time.time - lastAchievementVerification > MINIMUM_TIME_BETWEEN_ACHIEVEMENT_VERIFICATIONS)
        {
            VerifyAchievementIntegrity();
            achievementVerifyPending = false;
        }
    }

    #endregion
    #region Available Checks

    private void UpdateAchievementAvailability()
    {
        bool shouldBeDisabled = AchievementsShouldBeDisabled();
        if (achievementsDisabledThisRun != shouldBeDisabled)
        {
            achievementsDisabledThisRun = shouldBeDisabled;
        }
    }

    /// <summary>
    /// Disabling is sticky while in game: once set, the first check keeps it true even if slow mode
    /// is turned off again. Leaving InGame makes both checks false and re-enables tracking.
    /// </summary>
    private bool AchievementsShouldBeDisabled()
    {
        if (achievementsDisabledThisRun && gameFlowManager.CurrentGameState == GameState.InGame)
        {
            return true;
        }
        if (SaveManager.GetSlowModeEnabled() && gameFlowManager.CurrentGameState == GameState.InGame)
        {
            return true;
        }

        return false;
    }
    #endregion


    #region Resetting Achievements
    /// <summary>
    /// Passing true also clears unlocked achievements on Steam, not only stats; the save data is
    /// not touched here.
    /// </summary>
    public void ResetAllAchievements()
    {
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.StoreStats();
    }
    #endregion

    #region Achievement Integrity
    public void FlagVerifyAchievementIntegrity()
    {
        achievementVerifyPending = true;
    }

    /// <summary>
    /// Stores to Steam and advances the timestamp even when tracking is disabled; in that case both
    /// passes return early, and the next sync is still held back by the full interval.
    /// </summary>
    private void VerifyAchievementIntegrity()
    {
        VerifyAchievementStatistics();
        VerifyStandaloneAchievements();

        lastAchievementVerification = Time.time;

        SteamUserStats.StoreStats();
    }

    private void VerifyAchievementStatistics()
    {
        if (!AchievementsEnabled)
            return;

        PlayerAchievementAndStatisticsData statistics_data = SaveManager.GetCurrentStatisticsData();

        // Each statistic's enum name is used both as the save key and as the Steam stat name, and
        // the saved value overwrites Steam's value.
        foreach (AchievementStatistic statistic in (AchievementStatistic[])Enum.GetValues(typeof(AchievementStatistic)))
        {
            string statistic_reference = statistic.ToString();
            int saved_value = statistics_data.GetStatisticValue(statistic_reference);
            SteamUserStats.SetStat(statistic_reference, saved_value);
        }
    }

    private void VerifyStandaloneAchievements()
    {
        if (!AchievementsEnabled)
            return;

        PlayerAchievementAndStatisticsData statistics_data = SaveManager.GetCurrentStatisticsData();

        foreach (StandaloneAchievement standalone_achievement in (StandaloneAchievement[])Enum.GetValues(typeof(StandaloneAchievement)))
        {
            string achievement_reference = standalone_achievement.ToString();
            bool unlocked = statistics_data.GetStandaloneAchievementStatus(achievement_reference);
            bool achievedStatus;
            // GetAchievement returns false when Steam has no achievement by that name; that one is
            // logged and skipped so the loop carries on.
            if (!SteamUserStats.GetAchievement(achievement_reference, out achievedStatus))
            {
                Debug.LogError("Couldn't find achievement " + achievement_reference + " likely needs to be added to steam backend");
                continue;
            }

            // Only sets achievements missing on Steam; one unlocked on Steam but not in the save
            // is left as it is.
            if (unlocked && !achievedStatus)
                SteamUserStats.SetAchievement(achievement_reference);
        }
    }
    #endregion

    #region Achievement Tracking
    /// <summary>
    /// Records the unlock in the save first; Steam is updated later by the throttled verification,
    /// and only if the save reports a first-time unlock.
    /// </summary>
    public void TryUnlockStandaloneAchievement(StandaloneAchievement achievement, bool override_challenge_mode = false)
    {
        if (!AchievementsEnabled)
            return;

        if (!override_challenge_mode && challengeManager.ChallengeIsInProgress)
            return;

        PlayerAchievementAndStatisticsData statistics_data = SaveManager.GetCurrentStatisticsData();
        bool new_unlock = statistics_data.TryUnlockStandaloneAchievementStatus(achievement.ToString());

        if (!new_unlock)
            return;

        FlagVerifyAchievementIntegrity();
    }

    /// <summary>
    /// Same gating as the unlock path: the save data decides whether the increment took effect, and
    /// only then is a Steam sync queued.
    /// </summary>
    public void TryIncrementAchievementStatistic(AchievementStatistic statistic, int increment, bool override_challenge_mode = false)
    {
        if (!AchievementsEnabled)
            return;

        if (!override_challenge_mode && challengeManager.ChallengeIsInProgress)
            return;

        PlayerAchievementAndStatisticsData statistics_data = SaveManager.GetCurrentStatisticsData();
        bool increment_success = statistics_data.TryIncrementStatistic(statistic.ToString(), increment);

        if (!increment_success)
            return;

        FlagVerifyAchievementIntegrity();
    }

    /// <summary>
    /// Same gating again; a Steam sync is queued only when the save accepts the new value.
    /// </summary>
    public void TrySetAchievementStatistic(AchievementStatistic statistic, int value, bool override_challenge_mode = false)
    {
        if (!AchievementsEnabled)
            return;

        if (!override_challenge_mode && challengeManager.ChallengeIsInProgress)
            return;

        PlayerAchievementAndStatisticsData statistics_data = SaveManager.GetCurrentStatisticsData();
        bool set_success = statistics_data.TrySetStatistic(statistic.ToString(), value);

        if (!set_success)
            return;

        FlagVerifyAchievementIntegrity();
    }
    #endregion
}
