using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class RunTests
{
    [Fact]
    public void APlayerWhoFiresKillsEnemiesAndGainsExperienceInTheFirstNight()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        RunManager run_manager = Manager.Get<RunManager>();

        TestGame.RunUntil(() => run_manager.CharacterSheet.ExperiencePoints > 0, 30f, true);

        Assert.Equal(1, level_manager.CurrentNight);
        Assert.True(run_manager.Kills > 0);
        Assert.True(run_manager.CharacterSheet.ExperiencePoints > 0);
    }

    [Fact]
    public void ANightGoesFromCountdownToPostDayAndTheTalentPanelStartsTheNextNight()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        List<LevelPhase> phases = new List<LevelPhase>();
        level_manager.OnLevelPhaseEntered.AddListener(phases.Add);
        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Count > 0, 10f, false);

        level_manager.SkipNight();
        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        TestGame.RunUntil(() => talent_panel.Shown && talent_panel.CanAcceptInput, 10f, false);

        Assert.Equal(new[] { LevelPhase.Countdown, LevelPhase.NightInProgress, LevelPhase.WaitingForEnd, LevelPhase.PostDay }, phases);
        Assert.Equal(2, level_manager.CurrentNight);
        Assert.True(talent_panel.Shown);

        TestGame.Click(talent_panel.NextNightButton);

        Assert.Equal(LevelPhase.Countdown, level_manager.CurrentLevelPhase);
        Assert.True(talent_panel.Hidden);

        Manager.Get<RunManager>().CharacterSheet.CurrentKillComboCount = PlayerClass.KillComboLevelBoundaries.Last(); // a combo past level 5
        Engine.RunSeconds(1f);
        ComboPanel combo_panel = Manager.Get<UIManager>().GetPanel<ComboPanel>();
        Assert.Equal(combo_panel.ComboLevelColors[PlayerClass.KillComboLevelBoundaries.Count - 1], combo_panel.CurrentComboLevelNameText.color);
    }

    [Fact]
    public void APlayerWhoNeverFiresDiesAndTheEndPanelLeadsBackToTheMainMenu()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        EndPanel end_panel = Manager.Get<UIManager>().GetPanel<EndPanel>();

        TestGame.RunUntil(() => end_panel.Shown && end_panel.OkButton.activeInHierarchy, 120f, false);

        Assert.True(Manager.Get<RunManager>().PlayerInstance.Dead);
        Assert.Equal(LevelPhase.RunOver, level_manager.CurrentLevelPhase);
        Assert.True(end_panel.Shown);
        Assert.True(end_panel.RetryButton.activeInHierarchy);

        TestGame.Click(end_panel.OkButton);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SurvivingTheLastNightOfTwentyWinsTheRun()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.NightInProgress, 10f, false);
        level_manager.NightsSurvived = LevelManager.STANDARD_NIGHTS_PER_RUN - 1;
        Assert.True(level_manager.IsFinalDay);

        level_manager.SkipNight();
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase == LevelPhase.RunOver, 5f, false);

        Assert.Equal(LevelPhase.RunOver, level_manager.CurrentLevelPhase);
        Assert.True(Manager.Get<RunManager>().RunMarkedComplete);
        Assert.False(Manager.Get<RunManager>().PlayerInstance.Dead);
    }
}
