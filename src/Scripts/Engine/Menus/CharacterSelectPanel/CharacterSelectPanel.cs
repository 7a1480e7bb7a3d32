/*
 * Runs the class selection screen: a row of bridge segments scrolled sideways to the focused
 * class, with arrow navigation, a random pick, and buttons to start a standard or waves run. Show
 * maps class i to segment i, focuses the saved class and sets which mode and chromoprism buttons
 * appear. FocusOnCurrentSegment is the one place that moves the row, saves the focused class and
 * enables begin run. Starting a run fades first, then either opens run setup or, when no class has
 * made any progress, loads the game scene directly.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelectPanel : Panel
{
    [SerializeField]
    public ScrollRect ScrollView;

    [SerializeField]
    public Button LeftButton;

    [SerializeField]
    public Button RightButton;

    [SerializeField]
    public PlayerClassStub PlayerClassStub;

    [SerializeField]
    public Panel FadePanel;

    [SerializeField]
    public EnterPanel EnterPanel;

    [SerializeField]
    public RunSetupPanel RunSetupPanel;

    [SerializeField]
    public Button BeginRunButton;

    [SerializeField]
    public TMPro.TMP_Text BeginRunText;

    [SerializeField]
    public Button RandomCharacterButton;

    [SerializeField]
    public GameObject RandomCharacterDescription;

    [Header("Mode Buttons")]
    [SerializeField]
    public GameObject MultiModeButtons;

    [SerializeField]
    public GameObject SingleModeButton;

    [Header("Worlds Panel")]
    [SerializeField]
    public WorldsPanel WorldsPanel;

    [Header("Chromoprisms")]
    [SerializeField]
    public ChromoprismPanel ChromoprismPanel;

    [SerializeField]
    public GameObject ChromoprismsButton;

    [SerializeField]
    public List<CharacterBridgeSegment> characterBridgeSegments = new List<CharacterBridgeSegment>();

    private GameObject scrollViewContent;
    private int currentlyFocussedSegmentIndex;
    /// <summary>
    /// Set only by the arrow handlers and used only to choose the tween duration in
    /// FocusOnCurrentSegment.
    /// </summary>
    private int previouslyFocussedSegment;

    /// <summary>
    /// Multiplied by the focused index and 100 to give the content's local X; index 3 gives -5.8 *
    /// 3 * 100 = -1740.
    /// </summary>
    private const float SEGMENT_OFFSET = -5.8f;

    private float lastTimeShown;

    /// <summary>
    /// Whether to skip the run setup and go directly into the run, as no progress has been made on any class yet.
    /// </summary>
    private bool goDirectlyToRun => SaveManager.FurthestDayReachedOnAnyClass() == 0 && SaveManager.GetHighestMasteryLevelUnlocked() == 0;

    private MainMenuManager mainMenuManager;
    private DLCManager dlcManager;
    /// <summary>
    /// The current scroll tween, killed before a new one starts so two moves never compete for the
    /// content position.
    /// </summary>
    private Tween movementTween;

    protected override void Awake()
    {
        base.Awake();

        scrollViewContent = ScrollView.content.gameObject;
        mainMenuManager = Manager.Get<MainMenuManager>();
        dlcManager = Manager.Get<DLCManager>();

        // The scroll view stays off until Show, and both Hide and HideFast switch it off again.
        ScrollView.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();

        if (Hidden)
        {
            return;
        }

        // No input reaches this screen while the worlds or chromoprism sub-panels report they are
        // not done accepting input.
        if (!WorldsPanel.DoneAcceptingInput)
        {
            return;
        }

        if (!ChromoprismPanel.DoneAcceptingInput)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) || InputManager.TalentedActionSet.AttackLeft.WasPressed)
        {
            OnLeftPressed();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) || InputManager.TalentedActionSet.AttackRight.WasPressed)
        {
            OnRightPressed();
        }

        // The random shortcut works only while its button is active, which Show allows only with
        // more than one unlocked class.
        if (RandomCharacterButton.gameObject.activeInHierarchy && InputManager.TalentedActionSet.SelectRandomCharacter.WasPressed)
        {
            OnRandomCharacterPressed();
        }

        // The begin keys work only while the focused class is unlocked, because
        // FocusOnCurrentSegment ties the button's interactable state to that.
        if (BeginRunButton.interactable && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || InputManager.TalentedActionSet.Confirm.WasPressed))
        {
            OnBeginRunPressed();
        }

        if (BeginRunButton.interactable && InputManager.TalentedActionSet.BeginWavesMode.WasPressed)
        {
            OnBeginWavesPressed();
        }

        if (InputManager.TalentedActionSet.ChangeEnvironment.WasPressed && WorldsPanel.Hidden)
        {
            WorldsPanel.Show();
        }

        // The chromoprism shortcut needs its button active, which UpdateChromoprismsButton allows
        // only with more than one unlocked chromoprism.
        if (InputManager.TalentedActionSet.ChangeChromoprism.WasPressed && ChromoprismPanel.Hidden && ChromoprismsButton.activeInHierarchy)
        {
            ChromoprismPanel.Show();
        }

        if (Input.GetKeyDown(KeyCode.Escape) || InputManager.TalentedActionSet.Back.WasPressed)
        {
            OnBackPressed();
            // This runs even when OnBackPressed ignored the press for coming within half a second
            // of Show.
            EnterPanel.SelectInitiallySelectedButton();
        }
    }

    public override void Show()
    {
        base.Show();

        UpdateChromoprismsButton();

        ScrollView.gameObject.SetActive(true);
        FadePanel.Hide();

        bool showRandomCharacterButton = GetUnlockedPlayerClasses().Count > 1;
        RandomCharacterButton.gameObject.SetActive(showRandomCharacterButton);
        RandomCharacterDescription.SetActive(showRandomCharacterButton);

        List<PlayerClass> playerClasses = PlayerClass.Classes;
        PlayerClass previouslySelectedClass = SaveManager.GetPreviouslySelectedClass();
        int indexToFocusOn = 0;
        // Segment i shows class i, and segments past the class list receive null. If the saved
        // class is not found, focus falls back to segment 0.
        for (int i = 0; i < characterBridgeSegments.Count; i++)
        {
            PlayerClass playerClass = null;
            if (i < playerClasses.Count)
            {
                playerClass = playerClasses[i];

                if (previouslySelectedClass == playerClasses[i])
                {
                    indexToFocusOn = i;
                }
            }

            characterBridgeSegments[i].SetCharacterClass(playerClass);
        }

        currentlyFocussedSegmentIndex = indexToFocusOn;
        FocusOnCurrentSegment();

        lastShowTime = Time.unscaledTime;

        bool waveOfShadowsActive = dlcManager.DLCIsActive(DLCType.WaveOfShadows);
        // With the WaveOfShadows DLC active, the multi-mode buttons appear instead of the single
        // begin button.
        MultiModeButtons.SetActive(waveOfShadowsActive);
        SingleModeButton.SetActive(!waveOfShadowsActive);
    }

    private void UpdateChromoprismsButton()
    {
        // Hide the chromoprisms button if there's only a single chromoprism
        CameraManager cameraManager = Manager.Get<CameraManager>();
        // Counts only unlocked chromoprisms; for example, 1 unlocked out of 4 hides the button,
        // and 2 unlocked shows it.
        int chromoprismCount = 0;
        for (int i = 0; i < cameraManager.AllChromoprisms.Count; i++)
        {
            if (cameraManager.AllChromoprisms[i].Unlocked)
            {
                chromoprismCount++;
            }
        }

        ChromoprismsButton.SetActive(chromoprismCount > 1);
    }

    /// <summary>
    /// Returns a new list in PlayerClass.Classes order.
    /// </summary>
    public List<PlayerClass> GetUnlockedPlayerClasses()
    {
        List<PlayerClass> playerClasses = PlayerClass.Classes;
        List<PlayerClass> unlockedClasses = new List<PlayerClass>();
        for (int i = 0; i < playerClasses.Count; i++)
        {
            PlayerClass playerClass = playerClasses[i];
            if (!playerClass.Unlocked)
            {
                continue;
            }

            unlockedClasses.Add(playerClass);
        }

        return unlockedClasses;
    }

    public void OnBeginRunPressed()
    {
        SaveManager.SetPreviouslySelectedGameMode(GameMode.Standard);
        // Both begin handlers store the game mode first and then share OnFadePanelShown, which
        // runs once the fade has finished showing.
        FadePanel.Show(OnFadePanelShown);
    }

    public void OnBeginWavesPressed()
    {
        SaveManager.SetPreviouslySelectedGameMode(GameMode.Waves);
        FadePanel.Show(OnFadePanelShown);
    }

    public void OnRandomCharacterPressed()
    {
        List<PlayerClass> unlockedClasses = GetUnlockedPlayerClasses();
        // Random.Range with int bounds excludes the upper bound, so every unlocked class is
        // equally likely. When this is reached through Update the list is not empty, because the
        // button is only active with two or more unlocked classes.
        PlayerClass randomClass = unlockedClasses[Random.Range(0, unlockedClasses.Count)];
        // The segment index equals the class's index in PlayerClass.Classes, which is how Show
        // assigned segments.
        currentlyFocussedSegmentIndex = PlayerClass.Classes.IndexOf(randomClass);
        FocusOnCurrentSegment();

        // A random pick always skips run setup, whatever goDirectlyToRun gives, and keeps
        // whichever game mode was saved before.
        SaveManager.SetPreviouslySelectedClassType(randomClass.GetType().ToString());

        // Fade away, then go directly into the run.
        FadePanel.Show(GoDirectlyToRun);
    }

    private void OnFadePanelShown()
    {
        // With no day reached and no mastery unlocked on any class, run setup is skipped;
        // otherwise run setup opens and this panel hides.
        if (goDirectlyToRun)
        {
            GoDirectlyToRun();
        }
        else
        {
            RunSetupPanel.Show();
            Hide();
        }
    }

    private void GoDirectlyToRun()
    {
        // A single-mode SceneManager.LoadScene completes on the next frame, so OnRunStarted
        // listeners still run in the current scene.
        SceneManager.LoadScene("InGame");
        mainMenuManager.OnRunStarted.Invoke();
    }

    public override void Hide()
    {
        base.Hide();

        ScrollView.gameObject.SetActive(false);
    }

    public override void HideFast(bool force = false)
    {
        base.HideFast(force);

        ScrollView.gameObject.SetActive(false);
    }

    public void OnBackPressed()
    {
        // Back presses within 0.5 seconds of Show are ignored.
        if (TimeSinceShown < 0.5f)
        {
            return;
        }

        EnterPanel.Show();

        HideFast();
    }

    private void FocusOnCurrentSegment()
    {
        if (movementTween != null)
        {
            // Kill(false) stops the old tween without jumping it to its end, and its onKill
            // re-enables the arrows before they are disabled again below.
            movementTween.Kill(false);
        }

        // Jumps of more than one segment take 1 second and single steps take 0.35 seconds;
        // previous 0 and current 3 gives 1 second. Show and the random pick do not update
        // previouslyFocussedSegment, so they compare against the last arrow move.
        float duration = Mathf.Abs(previouslyFocussedSegment - currentlyFocussedSegmentIndex) > 1 ? 1f : 0.35f;
        movementTween = ScrollView.content.DOLocalMoveX(SEGMENT_OFFSET * currentlyFocussedSegmentIndex * 100f, duration);
        // The arrows are hidden while the row moves, and OnLeftPressed and OnRightPressed check
        // isActiveAndEnabled, so presses during the tween are ignored.
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        movementTween.onComplete += () => 
        { 
            LeftButton.gameObject.SetActive(true); 
            RightButton.gameObject.SetActive(true); 
        };

        // The arrows are re-enabled on kill as well as on completion, so a tween cut short by a
        // new focus still brings them back.
        movementTween.onKill += () => 
        { 
            LeftButton.gameObject.SetActive(true);
            RightButton.gameObject.SetActive(true); 
        };

        PlayerClass selectedPlayerClass = characterBridgeSegments[currentlyFocussedSegmentIndex].PlayerClass;
        // Only unlocked classes are saved as the selection, so focusing a locked or empty segment
        // leaves the saved class unchanged.
        if (selectedPlayerClass != null && selectedPlayerClass.Unlocked)
        {
            SaveManager.SetPreviouslySelectedClassType(selectedPlayerClass.GetType().ToString());
        }

        SetBeginRunButtonInteractableState(selectedPlayerClass != null && selectedPlayerClass.Unlocked);

        PlayerClassStub.SetPlayerClass(selectedPlayerClass);
    }

    private void SetBeginRunButtonInteractableState(bool interactable)
    {
        BeginRunButton.interactable = interactable;
        // Keeps the text's colour and changes only its alpha: 1 when interactable, 0.5 otherwise.
        BeginRunText.color = new Color(BeginRunText.color.r, BeginRunText.color.g, BeginRunText.color.b, interactable ? 1f : 0.5f);
    }

    public void OnLeftPressed()
    {
        if (!LeftButton.isActiveAndEnabled)
        {
            return;
        }

        previouslyFocussedSegment = currentlyFocussedSegmentIndex;

        // Wraps from segment 0 to the last segment.
        currentlyFocussedSegmentIndex--;
        if (currentlyFocussedSegmentIndex < 0)
        {
            currentlyFocussedSegmentIndex = characterBridgeSegments.Count - 1;
        }

        // Don't show hidden characters.
        if (characterBridgeSegments[currentlyFocussedSegmentIndex].PlayerClass.Hidden)
        {
            // The recursive call takes another step past each hidden class. Each call overwrites
            // previouslyFocussedSegment with the skipped index, so moving from 0 to 3 past a
            // hidden 4 compares 4 with 3 and uses 0.35 seconds.
            OnLeftPressed();
            return;
        }

        FocusOnCurrentSegment();
    }

    public void OnRightPressed()
    {
        if (!RightButton.isActiveAndEnabled)
        {
            return;
        }

        previouslyFocussedSegment = currentlyFocussedSegmentIndex;

        // Wraps from the last segment back to 0, then skips hidden classes the same way
        // OnLeftPressed does.
        currentlyFocussedSegmentIndex++;
        if (currentlyFocussedSegmentIndex >= characterBridgeSegments.Count)
        {
            currentlyFocussedSegmentIndex = 0;
        }

        // Don't show hidden characters.
        if (characterBridgeSegments[currentlyFocussedSegmentIndex].PlayerClass.Hidden)
        {
            OnRightPressed();
            return;
        }

        FocusOnCurrentSegment();
    }
}
