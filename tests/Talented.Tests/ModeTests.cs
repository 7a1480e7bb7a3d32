/*
 * Checks the game's modes from start to finish: Waves mode entered from the menu and from a seeded
 * run, mastery unlocks and mastery curses in Standard runs, and the two ways of playing on after
 * night 20 is won. Most tests use TestGame.StartRun, which writes the class, mode and mastery into
 * the save and fixes the run seed, so the packs, hexes and curses checked here come out the same
 * each time. ContinuePastNightTwenty wins a run and starts night 21 in a chosen mode for the last
 * two tests. Every test waits with bounded RunUntil loops and then asserts, so a wait that times
 * out fails at the next assert.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class ModeTests
{
    [Fact]
    public void TheBeginWavesKeyStartsWavesModeWithTheRelicsEnabledInRunSetup()
    {
        TestGame.Start();
        // These save changes come after Start but before the three seconds in which the menu
        // loads, so the menu reads them.
        SaveManager.SetHighestMasteryLevelUnlocked(1);
        SaveManager.GetClassData("Archer").SetWavesSurvived(50);
        Engine.RunSeconds(3f);
        // Return is held for exactly one frame, and the 1.5 seconds that follow give the character
        // select panel time to open.
        Program.SetKey("Return", true);
        Engine.Frame();
        Program.SetKey("Return", false);
        Engine.RunSeconds(1.5f);
        // Single fails unless the character select panel is open exactly once.
        CharacterSelectPanel select = Object.FindObjectsOfType<CharacterSelectPanel>().Single();
        Assert.True(select.SingleModeButton.activeInHierarchy); // Wave of Shadows is not owned: no Waves button
        Assert.False(select.MultiModeButtons.activeInHierarchy);

        TestGame.HoldControllerButton(InputControlType.Action3, 1.5f); // the code's own BeginWavesMode binding
        Assert.True(Object.FindObjectsOfType<RunSetupPanel>().Single().Shown);
        // Relic5 is the fifth relic, the same one the next test enables through
        // GetRelics(false)[4].
        TestGame.Click("Relic5");
        TestGame.Click("BeginButton");
        TestGame.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 3f);
        // One more frame after InGame becomes active, so that the managers asked for below exist.
        Engine.Frame();

        Assert.Equal(GameMode.Waves, Manager.Get<RunManager>().GameMode);
        // Only the one relic picked in run setup is enabled for the run.
        Assert.IsType<MythicArcherRelic>(Manager.Get<MasteryManager>().RelicsEnabledForRun.Single());
        Assert.True(Manager.Get<WavesModeManager>().EarlyHexes);
        // The first wave's packs are queued before the wave begins.
        Assert.Equal(WavesModeManager.PACKS_PER_WAVE, Manager.Get<WavesModeManager>().CurrentPendingEnemyPacks.Count);
    }

    [Fact]
    public void AWaveSpawnsItsPacksAndCompletingItAddsAHexAndMovesToTheNextWave()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass", GameMode.Waves, 0, () =>
        {
            SaveManager.GetClassData("Archer").SetWavesSurvived(50);
            SaveManager.ToggleRelicEnabled(PlayerClass.GetClassOfName("ArcherClass").GetRelics(false)[4]); // the Mythic relic: hexes come early
        });
        Manager.Get<RunManager>().CharacterClass.AddOverpoweredBuild(); // as the cheat gives it: the wave's course is what is tested, not the aim
        WavesModeManager waves_manager = Manager.Get<WavesModeManager>();
        // ToList copies the first wave's packs, so the comparison after the wave is made against
        // them and not against the live list.
        List<EnemyPack> packs = waves_manager.CurrentPendingEnemyPacks.ToList();
        List<int> packs_spawned = new List<int>();
        List<EnemyUnit> enemies_spawned = new List<EnemyUnit>();
        // The listeners record each spawned pack's index and each spawned enemy, in order.
        waves_manager.OnPackSpawned.AddListener(packs_spawned.Add);
        waves_manager.OnEnemySpawned.AddListener(enemies_spawned.Add);
        WavesEndPanel waves_end_panel = Manager.Get<UIManager>().GetPanel<WavesEndPanel>();

        TestGame.RunUntil(() => waves_end_panel.Shown, 120f, true);

        // The five packs spawn once each, in index order.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, packs_spawned);
        // Each pack spawns at least one enemy.
        Assert.True(enemies_spawned.Count >= WavesModeManager.PACKS_PER_WAVE);
        Assert.False(Manager.Get<RunManager>().PlayerInstance.Dead);
        Assert.Equal(1, waves_manager.TotalWavesComplete);
        Assert.Equal(2, level_manager.CurrentNight);
        Assert.Single(waves_manager.ActiveHexes);
        // One Common hex is added after the first wave.
        Assert.Equal(TalentRarity.Common, waves_manager.ActiveHexes[0].Rarity);
        Assert.Equal(WavesModeManager.PACKS_PER_WAVE, waves_manager.CurrentPendingEnemyPacks.Count);
        // The next wave's packs are queued right away and differ from the first wave's packs.
        Assert.NotEqual(packs, waves_manager.CurrentPendingEnemyPacks);
        Assert.Equal("Wave 1 Survived!", waves_end_panel.WaveSurvivedText.text);
        // The end panel's first stub names the next wave's first pack.
        Assert.Contains(waves_manager.CurrentPendingEnemyPacks[0].Name, waves_end_panel.EnemyPackStubs[0].EnemyPackName.text);

        TestGame.Click("WavesEndContinueButton");
        // The list is cleared so that the checks below see only the second wave's spawns.
        packs_spawned.Clear();
        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        TestGame.RunUntil(() => talent_panel.CanAcceptInput, 5f);
        TestGame.Click("NextNightButton");
        if (Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>().Shown) TestGame.Click("ConfirmButton"); // unspent talent points
        TestGame.RunUntil(() => packs_spawned.Count > 0, 10f, true);

        Assert.True(waves_end_panel.Hidden);
        Assert.Equal(LevelPhase.NightInProgress, level_manager.CurrentLevelPhase);
        // The second wave starts again from pack 0.
        Assert.Equal(new[] { 0 }, packs_spawned);
        Assert.Equal(2, waves_manager.NextWaveNumber);

        TestGame.Press(KeyCode.I); // the run's info lists its hex and relic
        RunInfoPanel run_info = Manager.Get<UIManager>().GetPanel<RunInfoPanel>();
        Assert.Same(waves_manager.ActiveHexes[0], run_info.HexesParent.GetComponentInChildren<HexTooltipPanel>().CurrentHex);
        Assert.Equal(Manager.Get<MasteryManager>().RelicsEnabledForRun[0].Name, run_info.RelicsParent.GetComponentInChildren<RelicTooltipPanel>().NameText.text);
    }

    [Theory]
    [InlineData(false, 2)] // a victory with four hits or fewer unlocks the bonus level
    [InlineData(true, 1)]
    public void AVictoryUnlocksTheNextMasteryLevel(bool take_hits, int mastery_unlocked)
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass", GameMode.Standard);
        StatisticsManager statistics_manager = Manager.Get<StatisticsManager>();
        // Without aim the player does not fight, so hits pile up until more than four have been
        // taken or 60 seconds have passed.
        if (take_hits) TestGame.RunUntil(() => statistics_manager.RunTotalHitsTaken > 4, 60f);

        EndPanel end_panel = TestGame.WinStandardRun();

        // Mastery 0 is won, yet the highest mastery completed stays 0.
        Assert.Equal(0, SaveManager.GetHighestMasteryLevelComplete());
        Assert.Equal(mastery_unlocked, SaveManager.GetHighestMasteryLevelUnlocked());
        // The newly unlocked level also becomes the preselected one.
        Assert.Equal(mastery_unlocked, SaveManager.GetPreviouslySelectedMasteryLevel());
        Assert.True(end_panel.NextMasteryButton.activeInHierarchy);
        Assert.Equal("Mastery " + mastery_unlocked, end_panel.NextMasteryButtonText.text);

        TestGame.Click("NextMasteryButton");
        // One frame lets the new run's RunManager take the chosen level.
        Engine.Frame();

        Assert.Equal(mastery_unlocked, Manager.Get<RunManager>().MasteryLevel);
    }

    [Fact]
    public void AChosenMasteryLevelAddsItsCursesWhichScaleAfterEachNightBesideTheNightsRandomCurse()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass", GameMode.Standard, 2);
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.NightInProgress, 10f);
        float time_per_day = level_manager.TimePerDay;

        Assert.Equal(2, Manager.Get<RunManager>().MasteryLevel);
        // Mastery 2 brings the first two mastery bonuses, in order.
        Assert.Equal(Manager.Get<MasteryManager>().GetEnemyBonusesForMastery().Take(2), level_manager.EnemyDifficultyBonuses);
        Assert.All(level_manager.EnemyDifficultyBonuses, bonus => Assert.True(bonus.AddedByMastery));

        level_manager.SkipNight();
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.PostDay, 5f);

        // Mastery 1 lengthens each night by a second (beside the standard 1.5 s), mastery 2 adds 1% elite chance each night
        Assert.Equal(time_per_day + 1.5f + 1f, level_manager.TimePerDay, 3);
        // After one night at mastery 2, the elite chance is 0.01.
        Assert.Equal(0.01f, level_manager.EnemyEliteProbability, 3);
        Assert.Equal(3, level_manager.EnemyDifficultyBonuses.Count);
        // The third bonus is the night's random curse, here a new enemy type, and it is not marked
        // as added by mastery.
        Assert.IsType<AddNewEnemyTypeDifficultyBonus>(level_manager.EnemyDifficultyBonuses[2]);
        Assert.False(level_manager.EnemyDifficultyBonuses[2].AddedByMastery);

        DayEndPanel day_end_panel = Manager.Get<UIManager>().GetPanel<DayEndPanel>();
        TestGame.RunUntil(() => day_end_panel.Shown, 10f);
        // The day end panel's first bonus slot names that new curse.
        Assert.Equal(level_manager.EnemyDifficultyBonuses[2].Name, day_end_panel.DifficultyBonusPanel0.BonusName.text);
    }

    // Wins a run, then goes on in the mode of that EndPanel button to the next night
    private static LevelManager ContinuePastNightTwenty(string mode_button)
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass", GameMode.Standard);
        SaveManager.SetEndlessNightmareSeen(true);
        Assert.NotEmpty(level_manager.LockedEnemies); // until night 21's curse brings every enemy
        EndPanel end_panel = TestGame.WinStandardRun();

        // The first click opens the choice of how to play on; mode_button picks the mode.
        TestGame.Click("EndlessNightmareButton");
        TestGame.Click(mode_button);
        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        TestGame.RunUntil(() => talent_panel.CanAcceptInput, 10f);
        TestGame.Click("NextNightButton");
        // The confirmation popup only appears while talent points are unspent, so it is confirmed
        // only when shown.
        if (Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>().Shown) TestGame.Click("ConfirmButton");
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.NightInProgress, 10f);

        Assert.True(end_panel.Hidden);
        Assert.False(Manager.Get<RunManager>().PlayerInstance.Dead);
        return level_manager;
    }

    [Fact]
    public void AfterAVictoryEndlessModeGoesOnPastNightTwentyWithEveryEnemy()
    {
        LevelManager level_manager = ContinuePastNightTwenty("EndlessModeButton");

        Assert.True(level_manager.EndlessModeEnabled);
        // Winning counts 20 nights and playing on enters night 21.
        Assert.Equal(21, level_manager.CurrentNight);
        Assert.Empty(level_manager.LockedEnemies); // night 21's curse brings every enemy

        level_manager.SkipNight();
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.PostDay, 20f, true); // what splits from the slain is fought off

        Assert.Equal(22, level_manager.CurrentNight);
        // The endless record counts nights survived, 21 once night 22 begins.
        Assert.Equal(21, SaveManager.GetClassData("Archer").MostNightsSurvivedInEndlessMode);
    }

    [Fact]
    public void AfterAVictoryTheEndlessNightmareLastsUntilDeathAndKeepsTheTimeSurvived()
    {
        ContinuePastNightTwenty("EndlessNightmareModeButton");

        // The nightmare never ends by time: it is survived in seconds, kept in the save
        Assert.True(Manager.Get<EndlessNightmareManager>().InProgress);
        // Without aim the player does not fight back; the wait ends at death or after 120 seconds.
        TestGame.RunUntil(() => Manager.Get<RunManager>().PlayerInstance.Dead, 120f);

        // Checked again so that a wait that timed out fails the test.
        Assert.True(Manager.Get<RunManager>().PlayerInstance.Dead);
        Assert.True(SaveManager.GetClassData("Archer").LongestEndlessNightmareSurvived > 0);
    }
}
