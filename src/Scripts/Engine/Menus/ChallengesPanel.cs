/*
 * Lets the player pick an unlocked class, browse that class's challenges and start one. Awake
 * caches per-button components in lists that line up by index with ClassButtons and
 * ChallengeButtons, and every later loop relies on that match. Show rebuilds the class tabs and
 * selects the saved class. OnClassSelected then fills the challenge buttons and selects the first
 * one, and OnChallengeSelected writes the detail texts and decides whether the begin button is
 * enabled. BeginChallenge passes the stored selection to the challenge manager and loads the game
 * scene once the fade panel has shown.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class ChallengesPanel : Panel
{
    [SerializeField]
    public List<ClassButton> ClassButtons = new List<ClassButton>();

    /// <summary>
    /// Filled in Awake with one entry per class button, so index i here belongs to ClassButtons[i].
    /// </summary>
    private List<CanvasGroup> classButtonCanvasGroups = new List<CanvasGroup>();

    [SerializeField]
    public List<ChallengeButton> ChallengeButtons = new List<ChallengeButton>();

    /// <summary>
    /// Matches ChallengeButtons by index, as challengeButtonComponents below does; both let buttons
    /// be restyled without a GetComponent call each time.
    /// </summary>
    private List<CanvasGroup> challengeButtonCanvasGroups = new List<CanvasGroup>();

    private List<Button> challengeButtonComponents = new List<Button>();

    [SerializeField]
    public ColorBlock ChallengeCompletedColourBlock;

    /// <summary>
    /// Taken from the first challenge button in Awake before any recolouring, so it is the look
    /// that incomplete challenges go back to after a reused button has shown a completed one.
    /// </summary>
    private ColorBlock defaultColourBlock;

    [SerializeField]
    public Button BeginChallengeButton;

    [SerializeField]
    public ChallengeRewardStub ChallengeRewardStub;

    [SerializeField]
    public TMP_Text ChallengeName;

    [SerializeField]
    public TMP_Text ChallengeDescription;

    [SerializeField]
    public TMP_Text ChallengeRewardDescription;

    [SerializeField]
    public TMP_Text ChallengeCompletedText;

    [SerializeField]
    public Panel FadePanel;

    ChallengeManager challengeManager;
    MainMenuManager mainMenuManager;
    ColourManager colourManager;
    private PlayerClass currentlySelectedPlayerClass;
    private ChallengeData currentlySelectedChallenge;

    protected override void Awake()
    {
        base.Awake();

        challengeManager = Manager.Get<ChallengeManager>();
        mainMenuManager = Manager.Get<MainMenuManager>();
        colourManager = Manager.Get<ColourManager>();

        for (int i = 0; i < ClassButtons.Count; i++)
        {
            ClassButton button = ClassButtons[i];
            classButtonCanvasGroups.Add(button.GetComponent<CanvasGroup>());
        }

        for (int i = 0; i < ChallengeButtons.Count; i++)
        {
            ChallengeButton button = ChallengeButtons[i];
            Button buttonComponent = button.GetComponent<Button>();
            challengeButtonComponents.Add(buttonComponent);

            // Only the first button's colours are captured, and they serve as the default for
            // every challenge button in OnClassSelected.
            if (i == 0)
            {
                defaultColourBlock = buttonComponent.colors;
            }

            challengeButtonCanvasGroups.Add(button.GetComponent<CanvasGroup>());
        }
    }

    protected override void Update()
    {
        base.Update();

        if (!CanAcceptInput)
        {
            return;
        }

        // Confirm starts a challenge only while the begin button is interactable, and
        // OnChallengeSelected allows that only for a present challenge that is unlocked or
        // cheat-bypassed.
        if (InputManager.TalentedActionSet.Confirm.WasPressed && BeginChallengeButton.interactable)
        {
            BeginChallenge();
        }

        if (InputManager.TalentedActionSet.Back.WasPressed)
        {
            Hide();
        }

        if (InputManager.TalentedActionSet.SelectNextTab.WasPressed)
        {
            // The tab index follows PlayerClass.Classes, which matches ClassButtons because Show
            // gives class i to button i. For example, with class 1 selected, next tab tries index
            // 2 and switches only if 2 is below the button count and that class is unlocked; a
            // locked neighbour stops movement in that direction. If the current class is not in
            // the list, IndexOf gives -1 and next tab tries index 0.
            int newIndex = GetCurrentClassIndex() + 1;
            if (newIndex < ClassButtons.Count && PlayerClass.Classes[newIndex].Unlocked)
            {
                OnClassSelected(PlayerClass.Classes[newIndex]);
            }
        }

        if (InputManager.TalentedActionSet.SelectPreviousTab.WasPressed)
        {
            int newIndex = GetCurrentClassIndex() - 1;
            // Moving back from index 0 gives -1 and is ignored; a locked class one step back also
            // stops the move.
            if (newIndex >= 0 && PlayerClass.Classes[newIndex].Unlocked)
            {
                OnClassSelected(PlayerClass.Classes[newIndex]);
            }
        }
    }

    private int GetCurrentClassIndex()
    {
        return PlayerClass.Classes.IndexOf(currentlySelectedPlayerClass);
    }

    public override void Show()
    {
        base.Show();

        List<PlayerClass> playerClasses = PlayerClass.Classes;
        // Button i shows class i. Buttons past the end of the class list and buttons for locked
        // classes are deactivated rather than packed together, so each button's position stays
        // tied to its class index.
        for (int i = 0; i < ClassButtons.Count; i++)
        {
            ClassButton button = ClassButtons[i];
            if (playerClasses.Count <= i)
            {
                button.gameObject.SetActive(false);
                continue;
            }

            PlayerClass playerClass = playerClasses[i];
            if (!playerClass.Unlocked)
            {
                button.gameObject.SetActive(false);
                continue;
            }

            button.gameObject.SetActive(true);
            button.SetPlayerClass(playerClass);
            // Clearing listeners first keeps repeated Show calls from stacking handlers, which
            // would otherwise run OnClassSelected several times per click.
            button.OnClassButtonClicked.RemoveAllListeners();
            button.OnClassButtonClicked.AddListener(OnClassSelected);
        }

        // Selecting the saved class also fills the challenge list and picks its first challenge.
        OnClassSelected(SaveManager.GetPreviouslySelectedClass());
    }

    private void OnClassSelected(PlayerClass player_class)
    {
        for (int i = 0; i < ClassButtons.Count; i++)
        {
            ClassButton classButton = ClassButtons[i];
            // Buttons are matched to the selection by the class stored on each one; the selected
            // tab is fully opaque and the others drop to 0.6.
            classButtonCanvasGroups[i].alpha = classButton.PlayerClass == player_class ? 1f : 0.6f;
        }

        currentlySelectedPlayerClass = player_class;

        List<ChallengeData> challengeList = challengeManager.GetChallengeDataForClass(player_class);
        Color completedColour = colourManager.GetColour("GeneralAbilities");
        // Listeners are reset on every button, including ones about to be deactivated, so a button
        // that is enabled again later carries exactly one handler.
        for (int i = 0; i < ChallengeButtons.Count; i++)
        {
            ChallengeButton button = ChallengeButtons[i];
            button.OnChallengeButtonPressed.RemoveAllListeners();
            button.OnChallengeButtonPressed.AddListener(OnChallengeButtonClicked);

            // With 3 challenges and 5 buttons, buttons 3 and 4 are deactivated and keep whatever
            // challenge they last held.
            if (challengeList.Count <= i)
            {
                button.gameObject.SetActive(false);
                continue;
            }

            button.gameObject.SetActive(true);

            ChallengeData challengeData = challengeList[i];

            Button buttonComponent = challengeButtonComponents[i];
            // Completed challenges get the completed colour block and a highlight tinted with the
            // GeneralAbilities colour. Others are reset to the captured default and white, because
            // the buttons are reused across classes.
            buttonComponent.colors = challengeData.IsCompleted ? ChallengeCompletedColourBlock : defaultColourBlock;

            // The highlight is the Image on the button's first child.
            Image highlightImage = buttonComponent.transform.GetChild(0).GetComponent<Image>();
            highlightImage.color = challengeData.IsCompleted ? completedColour : Color.white;

            button.SetChallenge(challengeData);
        }

        // Selecting the first button dims the rest and refreshes the detail texts.
        OnChallengeButtonClicked(ChallengeButtons.FirstOrDefault());
    }

    private void OnChallengeButtonClicked(ChallengeButton challenge_button)
    {
        for (int i = 0; i < ChallengeButtons.Count; i++)
        {
            ChallengeButton button = ChallengeButtons[i];
            // The pressed button stays opaque and the others drop to 0.5.
            challengeButtonCanvasGroups[i].alpha = challenge_button == button ? 1f : 0.5f;
        }

        // A null ChallengeData is passed on as it is; OnChallengeSelected shows a placeholder for
        // it.
        ChallengeData challengeData = challenge_button.ChallengeData;
        OnChallengeSelected(challengeData);
    }

    private void OnChallengeSelected(ChallengeData challenge_data)
    {
        // The selection is stored before any checks, so BeginChallenge and the cheats manager also
        // see a null or locked selection. Only the disabled begin button keeps those from
        // starting.
        currentlySelectedChallenge = challenge_data;
        CheatsManager.MostRecentlySelectedChallenge = challenge_data;
        // Resetting the completed label, the reward text and the begin button first means both
        // early returns below leave a view that cannot be started and shows no reward left over
        // from the previous selection.
        ChallengeCompletedText.gameObject.SetActive(false);

        ChallengeRewardDescription.text = "";
        BeginChallengeButton.interactable = false;
        if (challenge_data == null)
        {
            ChallengeName.text = "Coming Soon!";
            ChallengeDescription.text = "This challenge will be added in a later update...";
            return;
        }

        // The cheat flag lets a locked challenge show its full details and become startable.
        if (!challenge_data.Unlocked && !CheatsManager.IgnoreChallengeUnlocks)
        {
            ChallengeName.text = localizationManager.GetLocalizedValue("General-ChallengeLocked");
            ChallengeDescription.text = challenge_data.ChallengeUnlockDescription;
            return;
        }

        ChallengeName.text = challenge_data.ChallengeName;
        ChallengeDescription.text = challenge_data.ChallengeDescription;

        string rewardTextBase = localizationManager.GetLocalizedValue("General-RewardX");
        // The localized reward label is coloured with the general ability colour, and the
        // challenge's own reward text is appended uncoloured.
        ChallengeRewardDescription.text = StringUtility.FormatTextToColour(rewardTextBase, colourManager.GetGeneralAbilityColour()) + challenge_data.ChallengeRewardDescription;
        // Completed challenges draw their reward text at Color.white / 2, which is (0.5, 0.5, 0.5,
        // 0.5), so it appears half-bright and half-transparent.
        ChallengeRewardDescription.color = challenge_data.IsCompleted ? Color.white / 2f : Color.white;
        BeginChallengeButton.interactable = true;

        ChallengeCompletedText.gameObject.SetActive(challenge_data.IsCompleted);

        ChallengeRewardStub.SetRewardTalent(challenge_data.GetChallengeRewardTalent());
    }

    public void BeginChallenge()
    {
        // Uses the stored selection rather than the highlighted button, so it depends on
        // OnChallengeSelected having run.
        challengeManager.SetCurrentChallenge(currentlySelectedChallenge);

        // Challenges run under the Standard game mode, and the scene load waits for the fade
        // panel's callback.
        SaveManager.SetPreviouslySelectedGameMode(GameMode.Standard);
        FadePanel.Show(() =>
        {
            SceneManager.LoadScene("InGame");
        });
    }
}
