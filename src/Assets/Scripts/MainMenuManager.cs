/*
 * Sets up the main menu. Awake hides the test build button, leaves the top-left and link buttons
 * active, flags an achievement integrity check and clears any current challenge. Start regenerates
 * all run data for the player classes. Each frame, input device attachment is refreshed.
 * ExecuteNight20MusicEasterEgg recolours every listed light and then raises its event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering.Universal;

public class MainMenuManager : Manager
{
    [System.NonSerialized]
    public UnityEvent OnRunStarted = new UnityEvent();
    [System.NonSerialized]
    public UnityEvent OnNight20MusicEasterEggActivated = new UnityEvent();

    public Button ExitButton;
    public Button TestBuildButton;
    public GameObject TopLeftButtons;
    public GameObject LinkButtons;

    public List<Light2D> Lights = new List<Light2D>();

    public Color Night20LightColours;

    protected override void Awake()
    {
        base.Awake();

        TestBuildButton.gameObject.SetActive(false);

        LinkButtons.gameObject.SetActive(false);

        TopLeftButtons.gameObject.SetActive(true);
        LinkButtons.gameObject.SetActive(true);

        Manager.Get<AchievementsManager>().FlagVerifyAchievementIntegrity();
        // Clearing the challenge here means a run started from this menu begins without one unless
        // another is chosen.
        Manager.Get<ChallengeManager>().CurrentChallenge = null;
        WorldManager worldManager = Manager.Get<WorldManager>();
    }

    void Start()
    {
        PlayerClass.RegenerateAllRunData();
    }

    protected override void Update()
    {
        base.Update();

        InputManager.UpdateDeviceAttachment();
    }

    public void ExecuteNight20MusicEasterEgg()
    {
        for (int i = 0; i < Lights.Count; i++)
        {
            Lights[i].color = Night20LightColours;
        }

        OnNight20MusicEasterEggActivated.Invoke();
    }
}
