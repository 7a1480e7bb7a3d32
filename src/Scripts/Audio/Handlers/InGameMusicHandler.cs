/*
 * Drives level music from game state. On Enable it subscribes to level, run and save-setting
 * events, restarts the music and sets its pitch. Intensity follows the level phase and day type
 * and drops to Low while paused. When the run ends, intensity goes to None, then rises to RunEnd
 * once the next game sequence finishes. Pitch follows game speed unless the music-speed lock or
 * slow mode is on.
 */
using UnityEngine;
using UnityEngine.Events;

public class InGameMusicHandler : AudioHandler
{
    private LevelManager levelManager;
    private RunManager runManager;
    private GameSequenceManager sequenceManager;
    private MasteryManager masteryManager;
    private EndlessNightmareManager endlessNightmareManager;

    public override void Enable()
    {
        levelManager = Manager.Get<LevelManager>();
        runManager = Manager.Get<RunManager>();
        sequenceManager = Manager.Get<GameSequenceManager>();
        masteryManager = Manager.Get<MasteryManager>();
        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();

        // Only the run manager decides whether listeners are attached, and Disable checks the same
        // field, so the subscriptions added here are the ones removed there.
        if (runManager == null) return;

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        levelManager.OnPauseStateSet.AddListener(OnPauseStateSet);
        levelManager.OnSpeedChanged.AddListener(UpdateMusicSpeed);
        runManager.OnPlayerDied.AddListener(OnRunEnded);
        runManager.OnRunComplete.AddListener(OnRunEnded);

        SaveManager.OnMusicSpeedLockStateChanged.AddListener(UpdateMusicSpeed);
        SaveManager.OnSlowModeChanged.AddListener(UpdateMusicSpeed);

        audioManager.RestartMusic();
        UpdateMusicSpeed();
    }
    public override void Disable()
    {
        if (runManager == null) return;

        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
        levelManager.OnPauseStateSet.RemoveListener(OnPauseStateSet);
        levelManager.OnSpeedChanged.RemoveListener(UpdateMusicSpeed);
        runManager.OnPlayerDied.RemoveListener(OnRunEnded);
        runManager.OnRunComplete.RemoveListener(OnRunEnded);

        SaveManager.OnMusicSpeedLockStateChanged.RemoveListener(UpdateMusicSpeed);
        SaveManager.OnSlowModeChanged.RemoveListener(UpdateMusicSpeed);
    }
    /// <summary>
    /// Also runs as the listener for speed changes and both save-setting events, so it rereads both
    /// settings on every call.
    /// </summary>
    public void UpdateMusicSpeed()
    {
        bool musicSpeedLocked = SaveManager.GetMusicSpeedLocked() || SaveManager.GetSlowModeEnabled();
        for (int i = 0; i < audioManager.LevelMusicAudioSources.Count; i++)
        {
            if (musicSpeedLocked)
            {
                audioManager.LevelMusicAudioSources[i].pitch = 1f;
                continue;
            }
            // Pitch sits halfway between normal and the game speed: speed 1 gives 1, speed 2 gives
            // 1.5, speed 3 gives 2.
            audioManager.LevelMusicAudioSources[i].pitch = (1f + levelManager.CurrentTimeSpeed) / 2f;
        }
    }
    private void OnRunEnded()
    {
        audioManager.SetMusicIntensity(MusicIntensity.None);

        // Both player death and run completion route here. The listener removes itself in
        // OnPostRunSequenceComplete, so it reacts to just the next sequence end.
        sequenceManager.OnSequenceEnded.AddListener(OnPostRunSequenceComplete);
    }
    private void OnPostRunSequenceComplete(GameSequence sequence)
    {
        audioManager.SetMusicIntensity(MusicIntensity.RunEnd);
        audioManager.RestartCurrentMusicTrack();

        sequenceManager.OnSequenceEnded.RemoveListener(OnPostRunSequenceComplete);
    }
    private void OnPauseStateSet()
    {
        // Pause changes during RunOver are ignored, so the run-end intensity is not replaced.
        if (levelManager.CurrentLevelPhase == LevelPhase.RunOver) return;
        if(levelManager.Paused) audioManager.SetMusicIntensity(MusicIntensity.Low);
        else audioManager.SetMusicIntensity(currentLevelPhaseMusicIntensity);
    }
    private MusicIntensity currentLevelPhaseMusicIntensity
    {
        get
        {
            switch (levelManager.CurrentLevelPhase)
            {
                // In Countdown, an endless nightmare already in progress keeps the RunEnd
                // intensity instead of Low.
                case LevelPhase.Countdown: return endlessNightmareManager.InProgress ? MusicIntensity.RunEnd : MusicIntensity.Low;
                case LevelPhase.NightInProgress: return currentDayIntensity;
                case LevelPhase.WaitingForEnd: return currentDayIntensity;
                case LevelPhase.PostDay: return MusicIntensity.Low;
                case LevelPhase.RunOver: return MusicIntensity.None;
                default: return MusicIntensity.None;
            }
        }
    }
    private MusicIntensity currentDayIntensity
    {
        get
        {
            // Checked in priority order: endless nightmare, then final day, then whether the
            // difficulty increase is active (High) or not (Medium).
            if(endlessNightmareManager.InProgress) return MusicIntensity.EndlessNightmare;
            if(levelManager.IsFinalDay) return MusicIntensity.FinalDay;
            if(!levelManager.DifficultyUpActive) return MusicIntensity.Medium;
            return MusicIntensity.High;
        }
    }
    private void OnLevelPhaseEntered(LevelPhase phase)
    {
        audioManager.SetMusicIntensity(currentLevelPhaseMusicIntensity);
        if (phase == LevelPhase.NightInProgress)
        {
            // Entering night on a final day or during an endless nightmare restarts the current
            // track as well as changing intensity.
            if(currentDayIntensity == MusicIntensity.FinalDay || endlessNightmareManager.InProgress)
            {
                audioManager.RestartCurrentMusicTrack();
            }
        }
    }
}
