using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class RunTests
{
    private static readonly KeyCode[] ATTACK_KEYS = { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow };

    private static LevelManager StartStandardRun()
    {
        TestGame.Start();
        Engine.Frame();
        SaveManager.SetPreviouslySelectedClassType("ArcherClass");
        SaveManager.SetPreviouslySelectedGameMode(GameMode.Standard);
        SceneManager.LoadScene("InGame");
        Manager.Get<RunManager>().RunSeed = RunManager.SMALLEST_SEED; // a seeded run: the same tree and spawns each time
        Engine.Frame();
        return Manager.Get<LevelManager>();
    }

    // Holds the attack key of the lane of the nearest enemy, as a player would
    private static void AimAtNearestEnemy(LevelManager level_manager)
    {
        EnemyUnit nearest = level_manager.GetClosestEnemyToPlayer();
        Direction lane = Direction.None;
        if (nearest != null)
        {
            Vector3 position = nearest.transform.position;
            lane = Mathf.Abs(position.x) > Mathf.Abs(position.y) ? (position.x > 0 ? Direction.East : Direction.West) : (position.y > 0 ? Direction.North : Direction.South);
        }
        for (int i = 0; i < ATTACK_KEYS.Length; i++)
        {
            Input.SetKey(ATTACK_KEYS[i], (int)lane == i);
        }
    }

    private static void RunUntil(LevelManager level_manager, System.Func<bool> done, float seconds, bool aim)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            if (aim) AimAtNearestEnemy(level_manager);
            Engine.Frame();
        }
    }

    private static void Click(GameObject button)
    {
        foreach (IPointerClickHandler handler in button.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        Engine.Frame();
    }

    [Fact]
    public void APlayerWhoFiresKillsEnemiesAndGainsExperienceInTheFirstNight()
    {
        LevelManager level_manager = StartStandardRun();
        RunManager run_manager = Manager.Get<RunManager>();

        RunUntil(level_manager, () => run_manager.CharacterSheet.ExperiencePoints > 0, 30f, true);

        Assert.Equal(1, level_manager.CurrentNight);
        Assert.True(run_manager.Kills > 0);
        Assert.True(run_manager.CharacterSheet.ExperiencePoints > 0);
    }

    [Fact]
    public void ANightGoesFromCountdownToPostDayAndTheTalentPanelStartsTheNextNight()
    {
        LevelManager level_manager = StartStandardRun();
        List<LevelPhase> phases = new List<LevelPhase>();
        level_manager.OnLevelPhaseEntered.AddListener(phases.Add);
        RunUntil(level_manager, () => level_manager.LivingEnemyUnits.Count > 0, 10f, false);

        level_manager.SkipNight();
        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        RunUntil(level_manager, () => talent_panel.Shown && talent_panel.CanAcceptInput, 10f, false);

        Assert.Equal(new[] { LevelPhase.Countdown, LevelPhase.NightInProgress, LevelPhase.WaitingForEnd, LevelPhase.PostDay }, phases);
        Assert.Equal(2, level_manager.CurrentNight);
        Assert.True(talent_panel.Shown);

        Click(talent_panel.NextNightButton);

        Assert.Equal(LevelPhase.Countdown, level_manager.CurrentLevelPhase);
        Assert.True(talent_panel.Hidden);
    }

    [Fact]
    public void APlayerWhoNeverFiresDiesAndTheEndPanelLeadsBackToTheMainMenu()
    {
        LevelManager level_manager = StartStandardRun();
        EndPanel end_panel = Manager.Get<UIManager>().GetPanel<EndPanel>();

        RunUntil(level_manager, () => end_panel.Shown && end_panel.OkButton.activeInHierarchy, 120f, false);

        Assert.True(Manager.Get<RunManager>().PlayerInstance.Dead);
        Assert.Equal(LevelPhase.RunOver, level_manager.CurrentLevelPhase);
        Assert.True(end_panel.Shown);
        Assert.True(end_panel.RetryButton.activeInHierarchy);

        Click(end_panel.OkButton);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SurvivingTheLastNightOfTwentyWinsTheRun()
    {
        LevelManager level_manager = StartStandardRun();
        RunUntil(level_manager, () => level_manager.CurrentLevelPhase == LevelPhase.NightInProgress, 10f, false);
        level_manager.NightsSurvived = LevelManager.STANDARD_NIGHTS_PER_RUN - 1;
        Assert.True(level_manager.IsFinalDay);

        level_manager.SkipNight();
        RunUntil(level_manager, () => level_manager.CurrentLevelPhase == LevelPhase.RunOver, 5f, false);

        Assert.Equal(LevelPhase.RunOver, level_manager.CurrentLevelPhase);
        Assert.True(Manager.Get<RunManager>().RunMarkedComplete);
        Assert.False(Manager.Get<RunManager>().PlayerInstance.Dead);
    }
}
