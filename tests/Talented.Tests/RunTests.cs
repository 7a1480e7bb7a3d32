/*
 * End-to-end run tests, each starting a run with a named class through TestGame.StartRun,
 * advancing game time with TestGame.RunUntil until a condition holds or its time limit passes,
 * then asserting on state read from managers fetched with Manager.Get. Several tests attach event
 * listeners before driving the game so that counters or lists record what happened while time ran.
 * Some tests force state directly, such as setting a combo count, an elite trait or a butterfly
 * flag, to reach a case without waiting for it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// xUnit runs test classes in the same named collection one after another, never in parallel, which
/// these tests need because Manager.Get and SaveManager are static and every test drives the same
/// engine.
/// </summary>
[Collection("Engine")]
public class RunTests
{
    [Fact]
    public void APlayerWhoFiresKillsEnemiesAndGainsExperienceInTheFirstNight()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        RunManager run_manager = Manager.Get<RunManager>();

        // The wait gives up after 30 seconds of game time.
        TestGame.RunUntil(() => run_manager.CharacterSheet.ExperiencePoints > 0, 30f, true);

        Assert.Equal(1, level_manager.CurrentNight);
        Assert.True(run_manager.Kills > 0);
        // Repeating the wait condition as an assertion makes the test fail, not pass, if the wait
        // ended without the condition holding.
        Assert.True(run_manager.CharacterSheet.ExperiencePoints > 0);
    }

    [Fact]
    public void ANightGoesFromCountdownToPostDayAndTheTalentPanelStartsTheNextNight()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        List<LevelPhase> phases = new List<LevelPhase>();
        // Every phase entered from here on is appended in order; the sequence assertion below
        // expects Countdown first, so the listener must be attached before the countdown begins.
        level_manager.OnLevelPhaseEntered.AddListener(phases.Add);
        // An enemy being alive shows the night has really started before it is skipped.
        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Count > 0, 10f, false);

        level_manager.SkipNight();
        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        // The wait also needs CanAcceptInput, because a click sent while the panel is only shown
        // might be ignored.
        TestGame.RunUntil(() => talent_panel.Shown && talent_panel.CanAcceptInput, 10f, false);

        Assert.Equal(new[] { LevelPhase.Countdown, LevelPhase.NightInProgress, LevelPhase.WaitingForEnd, LevelPhase.PostDay }, phases);
        // The counter has already moved from 1 to 2 while the game is still in PostDay.
        Assert.Equal(2, level_manager.CurrentNight);
        Assert.True(talent_panel.Shown);

        TestGame.Click(talent_panel.NextNightButton);

        // No frames run between the click and this check, so the phase change has to happen inside
        // the click itself.
        Assert.Equal(LevelPhase.Countdown, level_manager.CurrentLevelPhase);
        Assert.True(talent_panel.Hidden);

        // The count is set to the highest boundary, so the panel should show the last combo level.
        Manager.Get<RunManager>().CharacterSheet.CurrentKillComboCount = PlayerClass.KillComboLevelBoundaries.Last(); // a combo past level 5
        // One second lets the combo panel pick up the new count.
        Engine.RunSeconds(1f);
        ComboPanel combo_panel = Manager.Get<UIManager>().GetPanel<ComboPanel>();
        // With N boundaries, the highest level uses color index N-1; for example, five boundaries
        // give index 4.
        Assert.Equal(combo_panel.ComboLevelColors[PlayerClass.KillComboLevelBoundaries.Count - 1], combo_panel.CurrentComboLevelNameText.color);
    }

    [Fact]
    public void APlayerWhoNeverFiresDiesAndTheEndPanelLeadsBackToTheMainMenu()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        EndPanel end_panel = Manager.Get<UIManager>().GetPanel<EndPanel>();

        // The player never acts, so the wait needs a long limit for the player to die, and it also
        // waits for the OK button to be active so that it can be clicked.
        TestGame.RunUntil(() => end_panel.Shown && end_panel.OkButton.activeInHierarchy, 120f, false);

        Assert.True(Manager.Get<RunManager>().PlayerInstance.Dead);
        Assert.Equal(LevelPhase.RunOver, level_manager.CurrentLevelPhase);
        Assert.True(end_panel.Shown);
        Assert.True(end_panel.RetryButton.activeInHierarchy);

        TestGame.Click(end_panel.OkButton);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheBanditsKillsDropGoldCoinsThatGiveHimGold()
    {
        TestGame.StartRun("BanditClass");
        RunManager run_manager = Manager.Get<RunManager>();

        // For this class, the player's resource holds the gold, so any value above zero shows a
        // coin was picked up.
        TestGame.RunUntil(() => run_manager.PlayerInstance.Resource.CurrentValue > 0, 60f, true);

        Assert.True(run_manager.PlayerInstance.Resource.CurrentValue > 0);
    }

    [Fact]
    public void ABanditsGhostPistolCirclesHimFiringItsAmmoIntoTheLanesThenVanishes()
    {
        LevelManager level_manager = TestGame.StartRun("BanditClass");
        RunManager run_manager = Manager.Get<RunManager>();
        TestGame.RunUntil(() => level_manager.CombatInProgress, 10f);
        // The counter goes up on each add and down on each death, so it returns to zero once every
        // ghost pistol has vanished.
        int ghost_pistols = 0;
        run_manager.OnGhostPistolAdded.AddListener(ghost_pistol => ghost_pistols++);
        run_manager.OnGhostPistolDied.AddListener(ghost_pistol => ghost_pistols--);
        List<Direction> lanes_fired = new List<Direction>();
        // Each shot is cast to Bullet to read the lane it travels along.
        run_manager.PlayerInstance.OnBasicAttack.AddListener(shot => lanes_fired.Add(((Bullet)shot).TravelDirection));

        BanditClass.CreateGhostPistol(Direction.North);
        // Creation is checked with no time run, so the add event must fire during the call.
        Assert.Equal(1, ghost_pistols);
        TestGame.RunUntil(() => ghost_pistols == 0, 20f);

        // The number of different lanes must equal the ammo: with 3 ammo, the shots must cover
        // three different lanes.
        Assert.Equal(run_manager.CharacterSheet.GhostPistolAmmo, lanes_fired.Distinct().Count());
        // Once the pistol has vanished, none of its attacks may remain active.
        Assert.Empty(Manager.Get<CombatManager>().ActiveAttacksByTag[GhostPistolGameplayElement.ATTACK_TAG]);
    }

    [Fact]
    public void TheSummonersSnailsThatDieOnEnemiesRaiseHisSacrificeCombo()
    {
        TestGame.StartRun("SummonerClass");
        RunManager run_manager = Manager.Get<RunManager>();
        ComboPanel combo_panel = Manager.Get<UIManager>().GetPanel<ComboPanel>();

        TestGame.RunUntil(() => combo_panel.Shown, 120f, true);

        Assert.True(combo_panel.Shown);
        // The panel appearing is read as the combo having reached the first boundary, which is the
        // lowest combo level.
        Assert.True(run_manager.CharacterSheet.CurrentSacrificeComboCount >= PlayerClass.KillComboLevelBoundaries[0]);
    }

    [Fact]
    public void AnEnemyThatWalksIntoAGravestoneDecays()
    {
        LevelManager level_manager = TestGame.StartRun("SummonerClass");
        SummonerClass.SpawnGravestonesInSequence(4); // one in each lane

        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Any(e => e.CurrentStatusEffects.Any(s => s is DecayStatusEffect)), 60f);

        Assert.Contains(level_manager.LivingEnemyUnits, e => e.CurrentStatusEffects.Any(s => s is DecayStatusEffect));
    }

    [Fact]
    public void ARestorativeElitesDeathRaisesTheMaximumHealthOfTheEnemiesBesideItByItsHealing()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        // Two enemies are needed: one to turn elite and kill, and one to gain health.
        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Count > 1, 30f);
        EnemyUnit elite = level_manager.LivingEnemyUnits[0];
        EnemyUnit other = level_manager.LivingEnemyUnits[1];
        elite.SetToEliteTrait(EliteTraitType.Restorative);
        // Moving the elite onto the other enemy puts that enemy beside it.
        elite.transform.position = other.transform.position;
        // The maximum is captured before the death so the gain can be measured.
        int maximum_health = other.EffectiveMaxHealthPoints;

        elite.Die(false);
        TestGame.RunUntil(() => other.EffectiveMaxHealthPoints != maximum_health, 2f);

        // A Medium elite adds 10 and any other level adds 5; a maximum of 50 becomes 60 or 55.
        Assert.Equal(maximum_health + (elite.ChallengeLevel == EnemyChallengeLevel.Medium ? 10 : 5), other.EffectiveMaxHealthPoints);
    }

    // Petting the dog (a controller's left stick button) in the chosen world
    private static void PetTheDog(float seconds) => TestGame.HoldControllerButton(InControl.InputControlType.LeftStickButton, seconds);

    [Fact]
    public void ARunInTheDemonicConveyorBeltHoldsItsButterfliesAndAnEliteOneIsCollected()
    {
        TestGame.StartRun("ArcherClass");
        EnvironmentManager environment_manager = Manager.Get<EnvironmentManager>();
        TestGame.RunUntil(() => environment_manager.Butterflies.Count > 0, 5f);

        // Single fails the test unless exactly one background exists.
        WorldBackground background = Object.FindObjectsOfType<WorldBackground>().Single();
        // Without a set_up callback, the run is expected to take place in this world.
        Assert.Equal("DemonicConveyorBelt", background.WorldRequirementReference);
        Assert.Same(background.NightTimeOfDayController, environment_manager.NightTimeOfDay);
        environment_manager.Butterflies[0].IsElite = true; // one in 33 is
        PetTheDog(0.1f);

        // A brief press is enough to collect the elite butterfly.
        Assert.Equal(1, SaveManager.GetButterfliesCollected());
    }

    [Fact]
    public void PettingTheDogInTheBuildABeastFactorySendsTheRobotItsPiecesAndCompletesIt()
    {
        // The set_up callback stores this world as the previous choice, so the run opens in it.
        TestGame.StartRun("ArcherClass", set_up: () => SaveManager.SetPreviouslySelectedWorldReference("BuildABeastFactory"));
        EnvironmentManager environment_manager = Manager.Get<EnvironmentManager>();
        int completions = 0;
        environment_manager.OnRobotCompleted.AddListener(() => completions++);
        // All six robot pieces exist before any petting.
        Assert.Equal(6, environment_manager.RobotPieces.Count);

        PetTheDog(1f);
        TestGame.RunUntil(() => completions > 0, 5f);

        Assert.NotEqual(0, completions); // once for each piece that lands after the sixth was sent
        // After completion, no piece objects may remain in the scene.
        Assert.Empty(Object.FindObjectsOfType<RobotPiece>());
    }
}
