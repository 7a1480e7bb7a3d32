/*
 * A always-shown panel that displays and changes game speed. It hides while slow mode, an endless
 * nightmare run, disabled speed changes or endless mode apply. Availability is rechecked on
 * slow-mode changes, when endless mode begins and when a level enters its countdown. Update maps
 * speed-up and speed-down input to the level manager unless paused, and each change rewrites the
 * label.
 */
using UnityEngine;
using TMPro;

public class TimeSpeedStub : Panel
{
    private LevelManager levelManager;
    private EndlessNightmareManager endlessNightmareManager;
    private InputManager inputManager;

    public TMP_Text TimeSpeedText;

    /// <summary>
    /// Gamepad icons are also hidden while the level is paused.
    /// </summary>
    public override bool ShowGamepadIcons => base.ShowGamepadIcons && !levelManager.Paused;
    public override bool ShownByDefault => true;

    private bool available =>
        !SaveManager.GetSlowModeEnabled()
        && !endlessNightmareManager.InProgress
        && !levelManager.GameSpeedChangeDisabled
        && !levelManager.EndlessModeEnabled;

    protected override void Awake()
    {
        base.Awake();
        // levelManager and endlessNightmareManager must be fetched before RefreshAvailability,
        // since available reads both.
        levelManager = Manager.Get<LevelManager>();
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        levelManager.OnEndlessModeBegun.AddListener(RefreshAvailability);

        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();

        inputManager = Manager.Get<InputManager>();

        RefreshAvailability();

        SaveManager.OnSlowModeChanged.AddListener(RefreshAvailability);

        Refresh();
    }

    private void OnDestroy()
    {
        SaveManager.OnSlowModeChanged.RemoveListener(RefreshAvailability);

        if (levelManager != null)
        {
            levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
            levelManager.OnEndlessModeBegun.RemoveListener(RefreshAvailability);
        }
    }

    private void RefreshAvailability()
    {
        if (available)
        {
            Show();
            return;
        }

        Hide();
    }

    protected override void Update()
    {
        base.Update();

        // While hidden, speed input is ignored entirely.
        if (!available)
        {
            return;
        }

        if (inputManager.GetGameSpeedUpPressed())
        {
            if (!levelManager.Paused)
            {
                OnSpeedUpPressed();
            }
        }

        if (inputManager.GetGameSpeedDownPressed())
        {
            if (!levelManager.Paused)
            {
                OnSpeedDownPressed();
            }
        }
    }

    public void OnSpeedUpPressed()
    {
        levelManager.TimeSpeedUp();
        Refresh();
    }
    /// <summary>
    /// Speed down resets to normal speed rather than stepping down one level.
    /// </summary>
    public void OnSpeedDownPressed()
    {
        levelManager.ResetSpeed();
        Refresh();
    }

    private void Refresh()
    {
        // The label is the speed followed by "x", so a speed of 2 reads "2x".
        TimeSpeedText.text = levelManager.CurrentTimeSpeed.ToString() + "x";
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Only the countdown phase triggers a recheck.
        if (level_phase != LevelPhase.Countdown)
        {
            return;
        }

        RefreshAvailability();

        Refresh();
    }

}
