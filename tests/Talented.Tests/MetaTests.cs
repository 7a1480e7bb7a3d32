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
        SaveManager.LoadSaveDataAndDeviceSettings();
        typeof(InputManager).GetField("talentedActionSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.Reset();
        SceneManager.SetBuildList(BuildScenes.List);
        SceneManager.LoadScene(0);
        Engine.RunSeconds(3f);
    }

    private static string Text(string name) => Object.FindObjectsOfType<TMP_Text>().First(t => t.name == name).text;

    // Survives to the last night and ends it, as RunTests does
    private static void WinRun()
    {
        LevelManager level_manager = Manager.Get<LevelManager>();
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.NightInProgress, 10f);
        level_manager.NightsSurvived = level_manager.NightsPerRun - 1;
        level_manager.SkipNight();
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.RunOver, 5f);
        Assert.True(Manager.Get<RunManager>().RunMarkedComplete);
    }

    [Fact]
    public void AWonChallengeIsRecordedAndUnlocksItsRewardTalent()
    {
        StartAtMainMenu(() => SaveManager.GetClassData("ArcherClass").SetMasteryBeaten(5));
        Assert.False(new MassacreTalent().IsUnlocked);

        TestGame.Click("ChallengesButton");
        Assert.Equal("Chainsaw", Text("ChallengeName"));
        TestGame.Click("Challenge3");
        Assert.Equal("Challenge Locked", Object.FindObjectsOfType<ChallengesPanel>().Single().ChallengeName.text);
        TestGame.Click("Challenge1");
        TestGame.Click("BeginChallengeButton");
        TestGame.RunUntilInGame();

        RunManager run_manager = Manager.Get<RunManager>();
        Assert.IsType<ChainsawChallenge>(Manager.Get<ChallengeManager>().CurrentChallenge);
        Assert.IsType<ArcherClass>(run_manager.CharacterClass);
        Assert.Equal(0, run_manager.MasteryLevel);
        Assert.Equal(-0.2f, Manager.Get<LevelManager>().CurrentEnemyBonusSpeedRatio, 3);
        int class_experience = run_manager.CharacterClass.ClassData.Experience;
        WinRun();

        Assert.Contains("ChainsawChallenge", SaveManager.GetChallengesCompleted());
        Assert.True(new MassacreTalent().IsUnlocked);
        Assert.True(run_manager.CharacterClass.ClassData.Experience > class_experience);
        PlayerAchievementAndStatisticsData statistics = SaveManager.GetCurrentStatisticsData();
        Assert.Equal(1, statistics.ChallengesComplete);
        Assert.False(statistics.WHITE_BELT);
        Assert.Equal(5, SaveManager.GetClassData("ArcherClass").HighestMasteryBeaten);

        Restart();
        TestGame.Click("ChallengesButton");
        Assert.True(Object.FindObjectsOfType<ChallengesPanel>().Single().ChallengeCompletedText.gameObject.activeSelf);
    }

    [Fact]
    public void WinningARunUnlocksAClassAndGainsExperienceAndAFlawlessOneItsAchievementsButNotInSlowMode()
    {
        StartAtMainMenu();
        PersistentManager.Get<AchievementsManager>().ResetAllAchievements();
        TestGame.Click("SettingsButton");
        TestGame.Click("GameplayTab");
        TestGame.Click("SlowModeToggle");
        Assert.True(SaveManager.GetSlowModeEnabled());
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        Assert.False(PlayerClass.GetClassOfName("WizardClass").Unlocked);
        WinRun();
        Engine.RunSeconds(3f);
        Assert.False(SaveManager.GetCurrentStatisticsData().FLAWLESS);
        Assert.False(SteamUserStats.GetAchievement("FLAWLESS", out bool slow_flawless) && slow_flawless);
        Assert.IsType<WizardClass>(Manager.Get<RunManager>().UnlockedPlayerClass);
        Assert.True(PlayerClass.GetClassOfName("WizardClass").Unlocked);
        Assert.True(SaveManager.GetClassData("ArcherClass").Experience > 0);

        SceneManager.LoadScene("MainMenu");
        Engine.RunSeconds(3f);
        TestGame.Click("SettingsButton");
        TestGame.Click("GameplayTab");
        // The last run's LevelManager still listens to the slow mode change and throws; Unity's event system logs that
        try { Program.Click("SlowModeToggle"); } catch (System.NullReferenceException e) { Debug.LogException(e); }
        Assert.False(SaveManager.GetSlowModeEnabled());
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        WinRun();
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
        TestGame.Click("Keybinding1Button0");
        TestGame.Press(KeyCode.U);
        Assert.Equal("[U]", Text("Keybinding1Key0"));

        Restart();
        SceneManager.LoadScene("InGame");
        TestGame.RunUntilInGame();
        InputManager input_manager = Manager.Get<InputManager>();
        Input.SetKey(KeyCode.U, true);
        Engine.Frame();
        Assert.True(input_manager.UpPressed);
        Input.SetKey(KeyCode.U, false);
        Input.SetKey(KeyCode.W, true);
        Engine.Frame();
        Assert.False(input_manager.UpPressed);
        Input.SetKey(KeyCode.W, false);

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
        LevelManager level_manager = Manager.Get<LevelManager>();
        RunManager run_manager = Manager.Get<RunManager>();
        KeyCode[] attack_keys = { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow };
        for (int frame = 0; frame < 30 * 60 && run_manager.Kills == 0; frame++)
        {
            // Holds the attack key of the nearest enemy's lane, as a player would
            EnemyUnit nearest = level_manager.GetClosestEnemyToPlayer();
            Vector3 position = nearest != null ? nearest.transform.position : Vector3.zero;
            int lane = nearest == null ? -1 : Mathf.Abs(position.x) > Mathf.Abs(position.y) ? (position.x > 0 ? 1 : 3) : (position.y > 0 ? 0 : 2);
            for (int i = 0; i < attack_keys.Length; i++) Input.SetKey(attack_keys[i], i == lane);
            Engine.Frame();
        }
        foreach (KeyCode key in attack_keys) Input.SetKey(key, false);
        Assert.Single(SaveManager.GetDiscoveredEnemies());
        string enemy_type = SaveManager.GetDiscoveredEnemies()[0];

        SceneManager.LoadScene("MainMenu");
        Engine.RunSeconds(3f);
        TestGame.Click("CompendiumButton");
        TestGame.Click("EnemiesObjectButton");

        CompendiumEnemyButton[] buttons = Object.FindObjectsOfType<CompendiumEnemyButton>();
        CompendiumEnemyButton discovered = buttons.Single(b => b.EnemyUnit.GetType().ToString() == enemy_type);
        Assert.Equal(discovered.EnemyUnit.Name, discovered.EnemyName.text);
        Assert.All(buttons.Where(b => b != discovered), b => Assert.Equal("???", b.EnemyName.text));
    }

    [Fact]
    public void ASettingsTabShowsOnlyItsOwnControlsAndTheyWork()
    {
        StartAtMainMenu();
        TestGame.Click("SettingsButton");
        TestGame.Click("AudioTab");
        Assert.Null(GameObject.Find("FullscreenToggle"));
        Assert.NotNull(GameObject.Find("MusicVolumeSlider"));

        TestGame.Click("GameplayTab");
        Assert.Null(GameObject.Find("DamageNumberSizeSlider"));
        TestGame.Click("EnableDamageNumbersToggle");
        Assert.True(SaveManager.GetDamageNumbersEnabled());
        Assert.NotNull(GameObject.Find("DamageNumberSizeSlider"));
    }
}
