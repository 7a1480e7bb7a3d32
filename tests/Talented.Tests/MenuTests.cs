/*
 * Drives the game from its first scene through the main menu with simulated keys, clicks and
 * engine time, then checks the active scene, the shown panels, the run's class and mastery level,
 * and the saved choices. Most tests begin at the character select through StartAtCharacterSelect,
 * and the save values they set in the middle of a test decide what the Begin button does next.
 * Find requires exactly one live object of its type, so a duplicate panel or stub fails the test
 * as surely as a missing one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// xUnit does not run tests that share this collection name in parallel, so the tests take turns
/// with the one running engine and its scenes.
/// </summary>
[Collection("Engine")]
public class MenuTests
{
    // From scene 0 through the splash screen, then past the enter panel to the character select
    private static void StartAtCharacterSelect()
    {
        // Each assert makes a broken splash or menu fail here, before the test's own steps run.
        TestGame.Start();
        Engine.RunSeconds(3f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        TestGame.Press(KeyCode.Return);
        Engine.RunSeconds(1.5f);
        Assert.True(Find<CharacterSelectPanel>().Shown);
    }

    private static T Find<T>() where T : Object
    {
        // Single throws on zero or on more than one match, so the test also checks that the object
        // is unique.
        return Object.FindObjectsOfType<T>().Single();
    }

    [Fact]
    public void MenuFlowBeginsARunWithTheChosenClass()
    {
        StartAtCharacterSelect();
        // Completing mastery level 0 unlocks the Wizard, so Begin starts the run without first
        // opening the run setup.
        SaveManager.SetHighestMasteryLevelCompleted(0);

        // One step right of the starting class reaches the Wizard, as the class asserts below
        // check.
        TestGame.Click("RightButton");
        TestGame.Click("BeginRunButton");
        TestGame.RunUntilInGame();

        Assert.Equal("InGame", SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.InGame, Manager.Get<GameFlowManager>().CurrentGameState);
        Assert.IsType<WizardClass>(SaveManager.GetPreviouslySelectedClass());
        Assert.IsType<WizardClass>(Manager.Get<RunManager>().CharacterClass);
        Assert.Equal(GameMode.Standard, SaveManager.GetPreviouslySelectedGameMode());
    }

    [Fact]
    public void ALockedClassIsShownLockedAndCannotBeBegun()
    {
        StartAtCharacterSelect();

        TestGame.Click("RightButton");
        TestGame.Click("BeginRunButton");
        // After Begin on the locked class, Return is pressed and time is run, so the test can
        // confirm that neither leaves the main menu.
        TestGame.Press(KeyCode.Return);
        Engine.RunSeconds(1.5f);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Find<CharacterSelectPanel>().Shown);
        Assert.Equal("Locked", Find<PlayerClassStub>().ClassName.text);
        // The saved class stays the Archer, so choosing the locked class stored nothing.
        Assert.IsType<ArcherClass>(SaveManager.GetPreviouslySelectedClass());
    }

    [Fact]
    public void CyclingLeftSkipsTheHiddenClass()
    {
        StartAtCharacterSelect();

        TestGame.Click("LeftButton");

        // The stub shows the Alchemist's unlock text, so the class that one step left reaches is
        // the Alchemist.
        Assert.Equal(PlayerClass.GetClassOfName("AlchemistClass").UnlockDescription, Find<PlayerClassStub>().ClassDescription.text);
    }

    [Fact]
    public void WithProgressBeginOpensTheRunSetupWhoseBeginStartsTheRun()
    {
        StartAtCharacterSelect();
        // With level 1 completed and level 2 unlocked, Begin opens the RunSetupPanel instead of
        // loading InGame, as the next asserts show.
        SaveManager.SetHighestMasteryLevelCompleted(1);
        SaveManager.SetHighestMasteryLevelUnlocked(2);

        TestGame.Click("RightButton");
        TestGame.Click("BeginRunButton");
        Engine.RunSeconds(1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Find<RunSetupPanel>().Shown);

        TestGame.Click("NextMasteryLevelButton");
        // This is checked before Begin, so the mastery choice is saved as soon as the button is
        // clicked.
        Assert.Equal(1, SaveManager.GetPreviouslySelectedMasteryLevel());
        TestGame.Click("BeginButton");
        TestGame.RunUntilInGame();

        Assert.Equal("InGame", SceneManager.GetActiveScene().name);
        Assert.IsType<WizardClass>(Manager.Get<RunManager>().CharacterClass);
        Assert.Equal(1, Manager.Get<RunManager>().MasteryLevel);
    }

    [Fact]
    public void TheSecondTraitUpgradesTheCoreAbilityChosenInTheFirst()
    {
        StartAtCharacterSelect();
        SaveManager.SetHighestMasteryLevelCompleted(0); // the Wizard unlocked, and Begin opens the run setup
        SaveManager.SetHighestMasteryLevelUnlocked(1);
        PlayerClass wizard = PlayerClass.GetClassOfName("WizardClass");
        // Adds the experience of the first (CoreTalentUnlockLevels[1] - 1) level boundaries, which
        // brings the class from level 1 to the level that unlocks the second core talent. For
        // example, if that level is 3, the first two boundaries are summed.
        wizard.ClassData.AddExperience(PlayerClass.LevelExperienceBoundaries.Take(PlayerClass.CoreTalentUnlockLevels[1] - 1).Sum());
        TestGame.Click("RightButton");
        TestGame.Click("BeginRunButton");
        Engine.RunSeconds(1f);
        // The hover handler is called directly with no pointer event, which shows the ability
        // tooltip with its status effect panels.
        GameObject.Find("Trait1Left").GetComponent<TreeTalentStub>().OnPointerEnter(null); // Fireball's tooltip lists its Burning
        AdditionalInfoTooltipPanel burning = Find<ClassTraitSelectStub>().AbilityTooltipPanel.StatusEffectTooltipPanels[0];
        Assert.True(burning.Shown);
        Assert.Contains("Burning", burning.NameAndDescriptionText.text);

        TestGame.Click("Trait1Right"); // Tornado
        GameObject.Find("Trait2Right").GetComponent<TreeTalentStub>().OnPointerEnter(null); // no run yet, so no cost to show
        Engine.RunSeconds(0.1f);
        TalentTooltipPanel upgrade = Find<ClassTraitSelectStub>().TalentTooltipPanel;
        Assert.True(upgrade.Shown);
        // The cost text object is inactive because no run exists yet, matching the comment on the
        // hover above.
        Assert.False(upgrade.TalentCostText.gameObject.activeSelf);
        TestGame.Click("Trait2Right"); // its upgrade B
        Assert.Equal("Relentless Winds", GameObject.Find("Trait2Right").GetComponent<TreeTalentStub>().TargetTalent.GetDisplayName());
        TestGame.Click("BeginButton");
        TestGame.RunUntilInGame();

        CharacterSheet sheet = Manager.Get<RunManager>().CharacterSheet;
        // Assert.IsType returns the value already cast, so the core slot must hold the Tornado
        // chosen in the first trait.
        Ability tornado = Assert.IsType<TornadoAbility>(sheet.Abilities[0]);
        Assert.True(sheet.HasAbilityUpgradeB);
        Assert.Contains("[Relentless Winds]", tornado.GetDisplayDescription());
    }

    [Fact]
    public void WithRandomizeWorldOnARunStartsInAnotherWorld()
    {
        StartAtCharacterSelect();
        TestGame.Click("WorldsButton");
        TestGame.Click("RandomizeWorldButton");
        TestGame.Click("SelectWorldButton");
        Engine.RunSeconds(15f); // the game randomizes once in 1000 frames at most, counted from its start

        TestGame.Click("BeginRunButton");
        TestGame.RunUntilInGame();

        Assert.True(SaveManager.GetWorldRandomized());
        Assert.Equal("BuildABeastFactory", Find<WorldBackground>().WorldRequirementReference);
    }

    [Fact]
    public void ChineseChosenInTheSettingsShowsTheClassSelectInChinese()
    {
        TestGame.Start();
        Engine.RunSeconds(3f);
        TestGame.Click("SettingsButton");
        // Sets the language dropdown to the integer value of Language.ZH before Continue closes
        // the settings.
        Program.Set("LanguageDropdown " + (int)Language.ZH);
        TestGame.Click("ContinueButton");
        TestGame.Press(KeyCode.Return);
        Engine.RunSeconds(1.5f);

        CharacterSelectPanel select = Find<CharacterSelectPanel>();
        Assert.Equal(Language.ZH, SaveManager.GetLanguage());
        Assert.NotEqual("Archer", select.GetComponentInChildren<PlayerClassStub>().ClassName.text);
        // GetComponentsInChildren without its includeInactive flag returns only active texts, so
        // hidden texts are not checked here.
        Assert.All(select.GetComponentsInChildren<TMPro.TMP_Text>(), t => Assert.DoesNotContain("[", t.text));

        ThirdEyeTalent third_eye = new ThirdEyeTalent(); // four Soulflames: its plural text, not another talent's
        third_eye.Initialise(-1);
        Assert.Contains("激光", third_eye.GetDisplayDescription());
    }
}
