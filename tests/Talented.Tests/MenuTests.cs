using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class MenuTests
{
    // From scene 0 through the splash screen, then past the enter panel to the character select
    private static void StartAtCharacterSelect()
    {
        TestGame.Start();
        Engine.RunSeconds(3f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Press(KeyCode.Return);
        Engine.RunSeconds(1.5f);
        Assert.True(Find<CharacterSelectPanel>().Shown);
    }

    private static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
    }

    // As the host's `click NAME`: the active object of that name that no hidden panel blocks, then a quarter second
    private static void Click(string name)
    {
        GameObject target = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .First(o => o.name == name && !IsBlocked(o.transform));
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        Engine.RunSeconds(0.25f);
    }

    // Runs frames until the InGame scene is loaded (or 3 s have passed), then one more for its first update
    private static void RunUntilInGame()
    {
        for (int i = 0; i < 180 && SceneManager.GetActiveScene().name != "InGame"; i++) Engine.Frame();
        Engine.Frame();
    }

    private static bool IsBlocked(Transform transform)
    {
        for (; transform != null; transform = transform.parent)
        {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts) return true;
        }
        return false;
    }

    private static T Find<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>().Single();
    }

    [Fact]
    public void MenuFlowBeginsARunWithTheChosenClass()
    {
        StartAtCharacterSelect();
        SaveManager.SetHighestMasteryLevelCompleted(0);

        Click("RightButton");
        Click("BeginRunButton");
        RunUntilInGame();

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

        Click("RightButton");
        Click("BeginRunButton");
        Engine.RunSeconds(1.5f);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("Locked", Find<PlayerClassStub>().ClassName.text);
        Assert.IsType<ArcherClass>(SaveManager.GetPreviouslySelectedClass());
    }

    [Fact]
    public void CyclingLeftSkipsTheHiddenClass()
    {
        StartAtCharacterSelect();

        Click("LeftButton");

        Assert.Equal(PlayerClass.GetClassOfName("AlchemistClass").UnlockDescription, Find<PlayerClassStub>().ClassDescription.text);
    }

    [Fact]
    public void WithProgressBeginOpensTheRunSetupWhoseBeginStartsTheRun()
    {
        StartAtCharacterSelect();
        SaveManager.SetHighestMasteryLevelCompleted(1);
        SaveManager.SetHighestMasteryLevelUnlocked(2);

        Click("RightButton");
        Click("BeginRunButton");
        Engine.RunSeconds(1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Find<RunSetupPanel>().Shown);

        Click("NextMasteryLevelButton");
        Assert.Equal(1, SaveManager.GetPreviouslySelectedMasteryLevel());
        Click("BeginButton");
        RunUntilInGame();

        Assert.Equal("InGame", SceneManager.GetActiveScene().name);
        Assert.IsType<WizardClass>(Manager.Get<RunManager>().CharacterClass);
        Assert.Equal(1, Manager.Get<RunManager>().MasteryLevel);
    }
}
