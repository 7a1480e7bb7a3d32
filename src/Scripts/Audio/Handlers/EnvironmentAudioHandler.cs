/*
 * Plays environment cues on level phase changes: the gates sound when night starts, and at day's
 * end the gates sound together with a quieter, high-pitched victory sound.
 */
using UnityEngine;

public class EnvironmentAudioHandler : AudioHandler
{
    private const string GATES_AUDIO_PATH = "Environment/GatesDown";
    private const string VICTORY_AUDIO_PATH = "Environment/VictorySound";

    private LevelManager levelManager;

    public override void Enable()
    {
        levelManager = Manager.Get<LevelManager>();
        if (levelManager == null) return;

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }
    public override void Disable()
    {
        // If LevelManager was missing at Enable, the field is null and nothing was subscribed, so
        // there is nothing to remove.
        if (levelManager == null) return;

        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }
    private void OnLevelPhaseEntered(LevelPhase phase)
    {
        if(phase == LevelPhase.NightInProgress)
        {
            audioManager.PlaySoundEffect(GATES_AUDIO_PATH, 1f, PitchLevel.VeryLow, "");
        }

        if(phase == LevelPhase.PostDay)
        {
            audioManager.PlaySoundEffect(GATES_AUDIO_PATH, 1f, PitchLevel.VeryLow, "");
            audioManager.PlaySoundEffect(VICTORY_AUDIO_PATH, 0.35f, PitchLevel.VeryHigh, "");
        }
    }
}
