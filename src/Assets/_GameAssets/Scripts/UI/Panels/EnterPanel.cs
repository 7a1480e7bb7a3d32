/*
 * Title-screen panel, shown by default. Awake hides the dev-only objects and greys out the
 * challenges button when none are unlocked. Update waits for the DLC manager to finish
 * initialising before choosing the logo and the DLC promo elements, then listens for Enter.
 * Entering hands OnRunEntered to FadePanel's Show, and that callback shows character select and
 * hides this panel fast. Every show and hide override also toggles GateObjects so they follow this
 * panel's visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class EnterPanel : Panel
{
    public GameObject BaseGameLogo;
    public GameObject WaveOfShadowsLogo;

    public Panel FadePanel;
    public PausePanel PausePanel;
    public Panel InformationPanel;
    public ChallengesPanel ChallengesPanel;
    public CharacterSelectPanel CharacterSelectPanel;
    protected MainMenuManager mainMenuManager;
    public GameObject GateObjects;

    public Button ChallengesButton;
    public TMP_Text ChallengesText;

    public FadeElementsOverTime ButtonFade;
    public FadeElementsOverTime LinkButtonFade;

    public GameObject[] EnableInDevBuild;

    [Header("DLC")]
    public GameObject WaveOfShadowsButton;
    public GameObject WaveOfShadowsText;

    private DLCManager dlcManager;

    public override bool ShownByDefault => true;
    /// <summary>
    /// Input is refused while the pause, information or challenges panel is shown over this one, in
    /// addition to the base conditions.
    /// </summary>
    public override bool CanAcceptInput
    {
        get
        {
            if (!base.CanAcceptInput)
            {
                return false;
            }

            if (PausePanel.Shown)
            {
                return false;
            }

            if (InformationPanel.Shown)
            {
                return false;
            }

            if (ChallengesPanel.Shown)
            {
                return false;
            }

            return true;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        mainMenuManager = Manager.Get<MainMenuManager>();

        // Each EnableInDevBuild object is deactivated here, and nothing in this class turns one
        // back on.
        for (int i = 0; i < EnableInDevBuild.Length; ++i)
        {
            EnableInDevBuild[i].SetActive(false);
        }

        // With zero unlocked challenges, the button is not interactable, its disabled tint is
        // half-transparent white and its label alpha is 0.5. With any unlocked, the disabled tint
        // and label stay opaque.
        ChallengesButton.interactable = Manager.Get<ChallengeManager>().GetUnlockedChallengeCount() > 0;
        ColorBlock colour_block = ChallengesButton.colors;
        colour_block.disabledColor = Manager.Get<ChallengeManager>().GetUnlockedChallengeCount() > 0 ? Color.white : new Color(1.0f, 1.0f, 1.0f, 0.5f);
        ChallengesButton.colors = colour_block;
        ChallengesText.alpha = Manager.Get<ChallengeManager>().GetUnlockedChallengeCount() > 0 ? 1.0f : 0.5f;

        // The main buttons start fading in now, while the link buttons wait for the DLC state in
        // InitialiseDLCState.
        ButtonFade.ManualTrigger();

        dlcManager = Manager.Get<DLCManager>();
    }

    protected override void Update()
    {
        base.Update();

        // This runs once, on the first frame DLCInitialised is true, because InitialiseDLCState
        // sets the flag. It sits before the input check, so it runs even while hidden or blocked.
        if (!logosInitialised && dlcManager.DLCInitialised)
        {
            InitialiseDLCState();
        }

        if (Hidden || !CanAcceptInput)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            OnEnterPressed();
        }
    }

    /// <summary>
    /// Guards the one-time DLC setup in Update.
    /// </summary>
    private bool logosInitialised = false;
    private void InitialiseDLCState()
    {
        // With Wave of Shadows active, its logo replaces the base logo and its promo button and
        // text are hidden; otherwise the reverse.
        bool wos_active = dlcManager.DLCIsActive(DLCType.WaveOfShadows);
        BaseGameLogo.SetActive(!wos_active);
        WaveOfShadowsLogo.SetActive(wos_active);
        logosInitialised = true;

        WaveOfShadowsButton.SetActive(!wos_active);
        WaveOfShadowsText.SetActive(!wos_active);
        LinkButtonFade.ManualTrigger();
    }

    public void OnEnterPressed()
    {
        FadePanel.Show(OnRunEntered);
    }
    public void OnCompendiumPressed()
    {
        // The pause panel is opened first and then told to switch to its compendium view for this
        // entry point.
        PausePanel.OnShowPressed();
        PausePanel.OnCompendiumPressedFromEnterPanel();
    }

    private void OnRunEntered()
    {
        CharacterSelectPanel.Show();
        HideFast();
    }

    public void OnQuitPressed()
    {
        Debug.Log("Application Quit");
        Application.Quit();
    }

    public override void Hide()
    {
        base.Hide();
        GateObjects.SetActive(false);
    }

    public override void HideFast(bool force = false)
    {
        base.HideFast(force);
        GateObjects.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        GateObjects.SetActive(true);
    }

    public override void ShowFast(bool force = false)
    {
        base.ShowFast(force);
        GateObjects.SetActive(true);
    }
}
