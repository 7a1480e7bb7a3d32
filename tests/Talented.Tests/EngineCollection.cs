using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game keeps global state (the loop, scenes, saves), so its tests run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

// Starts the game as the host does, with its save files in a fresh temporary folder, and plays it as the player does.
public static class TestGame
{
    /// <summary>
    /// Key i is held when (int)lane equals i, so this order must follow the numbering of Direction.
    /// </summary>
    private static readonly KeyCode[] ATTACK_KEYS = { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow };

    public static void Start(Action set_up = null)
    {
        // A new GUID folder for each start, so no test sees saves that an earlier test wrote.
        string data_dir = Path.Combine(Path.GetTempPath(), "talented-tests-" + Guid.NewGuid().ToString("N"));
        // Set before the saves load, so the load and every later save use the new folder.
        Environment.SetEnvironmentVariable("TALENTED_DATA_DIR", data_dir);
        SaveManager.LoadSaveDataAndDeviceSettings();
        Engine.Reset();
        PlayerClass.RegenerateAllRunData();
        LayerSettings.Apply();
        SceneManager.SetBuildList(BuildScenes.List);
        SceneManager.LoadScene(0);
        set_up?.Invoke();
    }

    // A seeded run of the class and mode, started as the menu starts it (the save names the class, mode and mastery level)
    public static LevelManager StartRun(string class_reference, GameMode game_mode = GameMode.Standard, int mastery_level = 0, Action set_up = null)
    {
        Start(set_up);
        Engine.Frame();
        SaveManager.SetPreviouslySelectedClassType(class_reference);
        SaveManager.SetPreviouslySelectedGameMode(game_mode);
        SaveManager.SetHighestMasteryLevelUnlocked(mastery_level);
        SaveManager.SetPreviouslySelectedMasteryLevel(mastery_level);
        SceneManager.LoadScene("InGame");
        // The fixed seed makes the run play out the same way each time a test starts it.
        Manager.Get<RunManager>().RunSeed = RunManager.SMALLEST_SEED;
        Engine.Frame();
        return Manager.Get<LevelManager>();
    }

    // Runs frames until done or the time is up; aiming, it holds the attack key of the nearest enemy's lane
    public static void RunUntil(Func<bool> done, float seconds, bool aim = false)
    {
        // At 60 frames a second, 10 seconds allows up to 600 frames. done is checked before each
        // frame, so if it is already true no frame runs.
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            EnemyUnit nearest = aim ? Manager.Get<LevelManager>().GetClosestEnemyToPlayer() : null;
            Vector3 position = nearest != null ? nearest.transform.position : Vector3.zero;
            // The larger axis wins, and a tie goes to North or South. For example, an enemy at (3,
            // -5) gives South.
            Direction lane = nearest == null ? Direction.None : Mathf.Abs(position.x) > Mathf.Abs(position.y)
                ? (position.x > 0 ? Direction.East : Direction.West) : (position.y > 0 ? Direction.North : Direction.South);
            if (aim) for (int i = 0; i < ATTACK_KEYS.Length; i++) Input.SetKey(ATTACK_KEYS[i], (int)lane == i);
            Engine.Frame();
        }
        // Releases the keys so that none stays held into the next call.
        if (aim) foreach (KeyCode key in ATTACK_KEYS) Input.SetKey(key, false);
    }

    // Survives night 20 of a Standard run and waits for the EndPanel's buttons, choosing a package if the class levels up
    public static EndPanel WinStandardRun()
    {
        LevelManager level_manager = Manager.Get<LevelManager>();
        // Waits for a night to be under way so that SkipNight has one to end.
        RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.NightInProgress, 10f);
        // One short of the run's total, so skipping this night completes the last one.
        level_manager.NightsSurvived = LevelManager.STANDARD_NIGHTS_PER_RUN - 1;
        level_manager.SkipNight();
        EndPanel end_panel = Manager.Get<UIManager>().GetPanel<EndPanel>();
        // A level-up shows the package choice before the OK button, so either one ends the wait.
        RunUntil(() => end_panel.TalentPackageChoicePanel.Shown || end_panel.Shown && end_panel.OkButton.activeInHierarchy, 30f);
        if (end_panel.TalentPackageChoicePanel.Shown) Click("EndChoosePackageButton0");
        RunUntil(() => end_panel.Shown && end_panel.OkButton.activeInHierarchy, 30f);
        Assert.True(Manager.Get<RunManager>().RunMarkedComplete);
        return end_panel;
    }

    public static void RunUntilInGame()
    {
        RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 3f);
        Engine.Frame();
        Assert.Equal("InGame", SceneManager.GetActiveScene().name);
    }

    // As the host's `click`, then a quarter second
    public static void Click(string name)
    {
        Program.Click(name);
        // A quarter second of game time lets whatever the click starts play out before the test
        // checks.
        Engine.RunSeconds(0.25f);
    }

    public static void Click(GameObject target)
    {
        Program.Click(target);
        Engine.RunSeconds(0.25f);
    }

    // Holds a button of a controller plugged in for that time, then lets it go and unplugs it
    public static void HoldControllerButton(InControl.InputControlType control, float seconds)
    {
        InControl.InputDevice gamepad = new InControl.InputDevice { DeviceClass = InControl.InputDeviceClass.Controller };
        InControl.InputManager.AttachDevice(gamepad);
        try
        {
            gamepad.GetControl(control).UpdateWithValue(1f);
            Engine.RunSeconds(seconds);
            gamepad.GetControl(control).UpdateWithValue(0f);
        }
        finally
        {
            // Detaching in finally means a failing test never leaves the controller plugged in for
            // the next test.
            InControl.InputManager.DetachDevice(gamepad);
        }
    }

    public static void Press(KeyCode key)
    {
        // The key is down for one frame and up for the next, so both edges are seen.
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }
}
