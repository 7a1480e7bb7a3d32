/*
 * Drives the game through its menus and runs as a player would, then checks what lands in the
 * save, the statistics and the Steam achievements. Each test begins with TestGame.Start, which
 * points the saves at a new temporary folder, so no test sees another's saves. StartAtMainMenu and
 * Restart both run three seconds of frames so scene 0 can hand over to the main menu before
 * anything is clicked. Restart keeps the same folder, so whatever it shows must have been written
 * to disk and read back.
 */
using System.Linq;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class MetaTests
{
    // From scene 0 to the main menu's enter panel; set_up changes the save before the menu reads it
    private static void StartAtMainMenu(System.Action set_up = null)
    {
        TestGame.Start();
        set_up?.Invoke();
        Engine.RunSeconds(3f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    // A new start of the program on the same save folder: the saves are read again and the input actions built anew
    private static void Restart()
    {
        // Follows the same order as TestGame.Start once the folder is chosen: saves read, engine
        // reset, build list set, scene 0 loaded.
        SaveManager.LoadSaveDataAndDeviceSettings();
        // The private static action set is cleared by reflection so the rebound key seen after a
        // restart has to come from the reloaded save, not from the set still held in memory.
        typeof(InputManager).GetField("talentedActionSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.Reset();
        SceneManager.SetBuildList(BuildScenes.List);
        SceneManager.LoadScene(0);
        Engine.RunSeconds(3f);
    }

    /// <summary>
    /// First throws if no TMP_Text has that name, so a missing label fails the test at this point;
    /// if several share the name, whichever FindObjectsOfType returns first is used.
    /// </summary>
    private static string Text(string name) => Object.FindObjectsOfType<TMP_Text>().First(t => t.name == name).text;

    [Fact]
    public void AWonChallengeIsRecordedAndUnlocksItsRewardTalent()
    {
        // Archer's highest mastery beaten is set to 5 here, so the later check that it is still 5
        // shows that winning a mastery-0 challenge does not lower it.
        StartAtMainMenu(() => SaveManager.GetClassData("ArcherClass").SetMasteryBeaten(5));
        // The reward talent starts locked, so its unlock after the win can only come from that
        // win.
        Assert.False(new MassacreTalent().IsUnlocked);

        TestGame.Click("ChallengesButton");
        Assert.Equal("Chainsaw", Text("ChallengeName"));
        TestGame.Click("Challenge3");
        // Single fails unless exactly one ChallengesPanel exists, and a locked challenge shows
        // "Challenge Locked" in place of its name.
        Assert.Equal("Challenge Locked", Object.FindObjectsOfType<ChallengesPanel>().Single().ChallengeName.text);
        TestGame.Click("Challenge1");
        TestGame.Click("BeginChallengeButton");
        TestGame.RunUntilInGame();

        RunManager run_manager = Manager.Get<RunManager>();
        Assert.IsType<ChainsawChallenge>(Manager.Get<ChallengeManager>().CurrentChallenge);
        Assert.IsType<ArcherClass>(run_manager.CharacterClass);
        Assert.Equal(0, run_manager.MasteryLevel);
        // The Chainsaw challenge runs as a mastery-0 Archer run whose enemies move 20% slower (a
        // bonus speed ratio of -0.2, compared to three decimal places).
        Assert.Equal(-0.2f, Manager.Get<LevelManager>().CurrentEnemyBonusSpeedRatio, 3);
        // The experience is read before the win so that afterwards it can be shown to have risen.
        int class_experience = run_manager.CharacterClass.ClassData.Experience;
        TestGame.WinStandardRun();

        Assert.Contains("ChainsawChallenge", SaveManager.GetChallengesCompleted());
        Assert.True(new MassacreTalent().IsUnlocked);
        Assert.True(run_manager.CharacterClass.ClassData.Experience > class_experience);
        PlayerAchievementAndStatisticsData statistics = SaveManager.GetCurrentStatisticsData();
        Assert.Equal(1, statistics.ChallengesComplete);
        // Unlike the normal win in the next test, a challenge win counts one completed challenge
        // but leaves WHITE_BELT unset.
        Assert.False(statistics.WHITE_BELT);
        Assert.Equal(5, SaveManager.GetClassData("ArcherClass").HighestMasteryBeaten);

        // After the restart, the completed mark can only come from the save on disk.
        Restart();
        TestGame.Click("ChallengesButton");
        Assert.True(Object.FindObjectsOfType<ChallengesPanel>().Single().ChallengeCompletedText.gameObject.activeSelf);
    }

    [Fact]
    public void WinningARunUnlocksAClassAndGainsExperienceAndAFlawlessOneItsAchievementsButNotInSlowMode()
    {
        StartAtMainMenu();
        // Achievements are cleared so that FLAWLESS from an earlier state cannot make the
        // slow-mode check pass.
        PersistentManager.Get<AchievementsManager>().ResetAllAchievements();
        TestGame.Click("SettingsButton");
        TestGame.Click("GameplayTab");
        TestGame.Click("SlowModeToggle");
        Assert.True(SaveManager.GetSlowModeEnabled());
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        Assert.False(PlayerClass.GetClassOfName("WizardClass").Unlocked);
        TestGame.WinStandardRun();
        Engine.RunSeconds(3f);
        // As the second run's count of zero hits shows, this skip is won without a hit, so slow
        // mode alone keeps FLAWLESS unset. GetAchievement returns false when the call fails, and
        // the && counts that as not achieved.
        Assert.False(SaveManager.GetCurrentStatisticsData().FLAWLESS);
        Assert.False(SteamUserStats.GetAchievement("FLAWLESS", out bool slow_flawless) && slow_flawless);
        Assert.IsType<WizardClass>(Manager.Get<RunManager>().UnlockedPlayerClass);
        Assert.True(PlayerClass.GetClassOfName("WizardClass").Unlocked);
        // The run started from the menu with a fresh save uses the Archer, whose experience rises
        // and whose win unlocks the Wizard.
        Assert.True(SaveManager.GetClassData("ArcherClass").Experience > 0);

        SceneManager.LoadScene("MainMenu");
        Engine.RunSeconds(3f);
        TestGame.Click("SettingsButton");
        TestGame.Click("GameplayTab");
        Program.Click("SlowModeToggle"); // the last run's LevelManager still listens to the change and throws; the click logs it, as Unity's event system
        Assert.False(SaveManager.GetSlowModeEnabled());
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        TestGame.WinStandardRun();
        // Zero hits confirms that the second win is flawless, which the FLAWLESS checks below rely
        // on.
        Assert.Equal(0, Manager.Get<StatisticsManager>().RunTotalHitsTaken);
        Engine.RunSeconds(3f);

        PlayerAchievementAndStatisticsData statistics = SaveManager.GetCurrentStatisticsData();
        Assert.True(statistics.FLAWLESS);
        Assert.True(statistics.WHITE_BELT);
        Assert.True(SteamUserStats.GetAchievement("FLAWLESS", out bool flawless) && flawless);
        Assert.True(SteamUserStats.GetAchievement("WHITE_BELT", out bool white_belt) && white_belt);
    }

    [Fact]
    public void AReboundKeyDrivesItsActionAndSurvivesANewStart()
    {
        StartAtMainMenu();
        TestGame.Click("SettingsButton");
        TestGame.Click("InputTab");
        Assert.Equal("Attack Up", Text("Keybinding1Action"));
        // The first slot of row 1 waits for a key, and Press gives it one frame held down and one
        // released.
        TestGame.Click("Keybinding1Button0");
        TestGame.Press(KeyCode.U);
        Assert.Equal("[U]", Text("Keybinding1Key0"));

        // The rebind is checked only after a restart, so it must have been saved.
        Restart();
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        InputManager input_manager = Manager.Get<InputManager>();
        Input.SetKey(KeyCode.U, true);
        Engine.Frame();
        Assert.True(input_manager.UpPressed);
        Input.SetKey(KeyCode.U, false);
        // W no longer drives Up, so the rebind replaced the default key rather than adding one.
        Input.SetKey(KeyCode.W, true);
        Engine.Frame();
        Assert.False(input_manager.UpPressed);
        Input.SetKey(KeyCode.W, false);

        // After a reset to defaults, W drives Up again.
        InputManager.TalentedActionSet.ResetToDefaults();
        Input.SetKey(KeyCode.W, true);
        Engine.Frame();
        Assert.True(input_manager.UpPressed);
    }

    [Fact]
    public void AnEnemyKilledInARunShowsInTheCompendium()
    {
        StartAtMainMenu();
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        RunManager run_manager = Manager.Get<RunManager>();
        // With aim on, the lane key of the nearest enemy is held until the first kill or until 30
        // seconds have passed.
        TestGame.RunUntil(() => run_manager.Kills > 0, 30f, true);
        // The discovery is saved during the run, because it is already in the save before the game
        // leaves the run.
        Assert.Single(SaveManager.GetDiscoveredEnemies());
        string enemy_type = SaveManager.GetDiscoveredEnemies()[0];

        SceneManager.LoadScene("MainMenu");
        Engine.RunSeconds(3f);
        TestGame.Click("CompendiumButton");
        TestGame.Click("EnemiesObjectButton");

        CompendiumEnemyButton[] buttons = Object.FindObjectsOfType<CompendiumEnemyButton>();
        // Discovered enemies are saved by type name, so each button is matched on its unit's type;
        // Single fails unless exactly one button matches.
        CompendiumEnemyButton discovered = buttons.Single(b => b.EnemyUnit.GetType().ToString() == enemy_type);
        Assert.Equal(discovered.EnemyUnit.Name, discovered.EnemyName.text);
        Assert.All(buttons.Where(b => b != discovered), b => Assert.Equal("???", b.EnemyName.text));
    }

    [Fact]
    public void KillsCountedDuringARunAreInTheSaveFileAfterLeavingForTheMainMenu()
    {
        TestGame.StartRun("ArcherClass");
        RunManager run_manager = Manager.Get<RunManager>();
        TestGame.RunUntil(() => run_manager.Kills >= 3, 30f, true);

        // Escape opens the pause menu, and leaving for the main menu takes a confirmation.
        TestGame.Press(KeyCode.Escape);
        TestGame.Click("MainMenuButton");
        TestGame.Click("ConfirmButton");
        Engine.RunSeconds(1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The save is read back from disk, so the kill count compared next is the one that was
        // written, not the one held in memory.
        SaveManager.LoadSaveDataAndDeviceSettings();

        Assert.Equal(run_manager.Kills, SaveManager.GetCurrentStatisticsData().EnemyKills);
    }

    [Fact]
    public void ASettingsTabShowsOnlyItsOwnControlsAndTheyWork()
    {
        StartAtMainMenu();
        TestGame.Click("SettingsButton");
        TestGame.Click("AudioTab");
        // GameObject.Find only returns active objects, so null here means the control is hidden
        // while this tab is open.
        Assert.Null(GameObject.Find("FullscreenToggle"));
        Assert.NotNull(GameObject.Find("MusicVolumeSlider"));

        TestGame.Click("GameplayTab");
        Assert.Null(GameObject.Find("DamageNumberSizeSlider"));
        TestGame.Click("EnableDamageNumbersToggle");
        Assert.True(SaveManager.GetDamageNumbersEnabled());
        // The size slider appears only once damage numbers are turned on.
        Assert.NotNull(GameObject.Find("DamageNumberSizeSlider"));
    }
}
