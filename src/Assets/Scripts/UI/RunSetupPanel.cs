/*
 * Runs the screen between character selection and the start of a run. Show reads the previously
 * selected class from SaveManager, pushes it into the trait, skin, talent, relic and mastery
 * widgets, and picks which of them to show for the current game mode. Enter or Confirm fires
 * OnRunStarted, shows the fade panel and loads the InGame scene from the fade's callback. Escape
 * or Back hides the panel and reopens character selection. The Hidden flag also gates input in the
 * child selectors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RunSetupPanel : Panel
{
    public Panel FadePanel;

    public CharacterSelectPanel CharacterSelectPanel;

    public ClassTraitSelectStub ClassTraitSelectStub;

    public TalentPackagesStub TalentPackagesStub;

    public CharacterSkinStub CharacterSkinStub;

    public SpriteRenderer ClassCharacterImage;

    [Header("Mastery Select Stub")]
    public MasteryLevelSelectStub MasteryLevelSelectStubPre25;
    public MasteryLevelSelectStub MasteryLevelSelectStubPost25;

    [Header("Relic Select Stub")]
    public RelicSelectStub RelicSelectStub;

    [Header("Character Display")]
    public GameObject CharacterDisplayParent;

    protected MainMenuManager mainMenuManager;
    protected ResourcesManager resourcesManager;

    public const string IN_GAME_SCENE_NAME = "InGame";

    private bool waveOfShadowsActive;

    protected override void Awake()
    {
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();

        mainMenuManager = Manager.Get<MainMenuManager>();

        // The character display stays off until Show turns it on.
        CharacterDisplayParent.SetActive(false);

        // Skin changes made while the panel is open update the sprite at once.
        SaveManager.OnPreviouslySelectedCharacterSkinChanged.AddListener(RefreshCharacterImage);
    }

    private void OnDestroy()
    {
        SaveManager.OnPreviouslySelectedCharacterSkinChanged.RemoveListener(RefreshCharacterImage);
    }

    protected override void Update()
    {
        base.Update();

        // The Hidden check comes after base.Update, so Panel's own per-frame work still runs while
        // hidden.
        if (Hidden)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || InputManager.TalentedActionSet.Confirm.WasPressed)
        {
            OnBeginRunPressed();
        }

        if (Input.GetKeyDown(KeyCode.Escape) || InputManager.TalentedActionSet.Back.WasPressed)
        {
            Hide();
        }
    }

    public override void Show()
    {
        PlayerClass player_class = SaveManager.GetPreviouslySelectedClass();

        ClassTraitSelectStub.SetClass(player_class);

        base.Show();

        // The fade panel is cleared on entry; StartRun shows it again to cover the scene change.
        FadePanel.Hide();

        CharacterSkinStub.SetCharacterClass(player_class);

        UpdateTalentPackages();
        RefreshCharacterImage();
        RefreshRelicSelectStub();
        CharacterDisplayParent.SetActive(true);

        ShowAppropriateMasteryStub();
    }

    private void RefreshRelicSelectStub()
    {
        // if not relics, hide the panel
        GameMode selected_game_mode = SaveManager.GetPreviouslySelectedGameMode();

        // Standard mode has no relic selection. Both relic tooltips are hidden before the stub is
        // deactivated, because an inactive stub's Update no longer manages them.
        if (selected_game_mode == GameMode.Standard)
        {
            RelicSelectStub.RelicTooltipPanel.Hide();
            RelicSelectStub.RelicTooltipPanel_Gamepad.Hide();

            RelicSelectStub.gameObject.SetActive(false);

            return;
        }

        RelicSelectStub.gameObject.SetActive(true);

        PlayerClass player_class = SaveManager.GetPreviouslySelectedClass();

        RelicSelectStub.Refresh(player_class);
    }

    private void ShowAppropriateMasteryStub()
    {
        GameMode game_mode = SaveManager.GetPreviouslySelectedGameMode();

        // Non-standard modes show no mastery selector, so both variants and all four of their
        // tooltips are hidden.
        if (game_mode != GameMode.Standard)
        {
            MasteryLevelSelectStubPre25.gameObject.SetActive(false);
            MasteryLevelSelectStubPost25.gameObject.SetActive(false);

            MasteryLevelSelectStubPre25.MasteryLevelTooltip_Gamepad.Hide();
            MasteryLevelSelectStubPost25.MasteryLevelTooltip_Gamepad.Hide();

            MasteryLevelSelectStubPre25.MasteryLevelTooltip.Hide();
            MasteryLevelSelectStubPost25.MasteryLevelTooltip.Hide();

            return;
        }

        int highest_mastery_complete = SaveManager.GetHighestMasteryLevelComplete();

        // The threshold picks the variant: a highest completed mastery of 24 shows the Pre25
        // selector, while 25 or more shows the Post25 one.
        bool requires_new_mastery_stub = highest_mastery_complete >= 25;

        if (requires_new_mastery_stub)
        {
            MasteryLevelSelectStubPre25.gameObject.SetActive(false);

            MasteryLevelSelectStubPost25.gameObject.SetActive(true);

            MasteryLevelSelectStubPost25.RefreshMasteryLevelStubs();
        }
        else
        {
            MasteryLevelSelectStubPost25.gameObject.SetActive(false);

            MasteryLevelSelectStubPre25.gameObject.SetActive(true);

            MasteryLevelSelectStubPre25.RefreshMasteryLevelStubs();
        }
    }

    private void RefreshCharacterImage()
    {
        PlayerClass player_class = SaveManager.GetPreviouslySelectedClass();

        CharacterSkin character_skin = SaveManager.GetPreviouslySelectedCharacterSkin();

        string class_reference = player_class.ReferenceName;

        // A skin with a non-empty override reference replaces the class reference when looking up
        // the character image.
        if (!string.IsNullOrEmpty(character_skin.CharacterVisualOverrideReference))
        {
            class_reference = character_skin.CharacterVisualOverrideReference;
        }

        ClassCharacterImage.sprite = resourcesManager.GetCharacterImage(class_reference);
    }

    private void UpdateTalentPackages()
    {
        PlayerClass player_class = SaveManager.GetPreviouslySelectedClass();

        TalentPackagesStub.SetClass(player_class);
    }

    public override void Hide()
    {
        base.Hide();

        // Hiding always reopens character selection, which is how Back returns to that screen.
        CharacterSelectPanel.Show();

        CharacterDisplayParent.SetActive(false);

        ClassTraitSelectStub.ClearTooltips();
    }

    public void OnBeginRunPressed()
    {
        StartRun();
    }

    private void StartRun()
    {
        mainMenuManager.OnRunStarted.Invoke();

        // The local function is handed to FadePanel as a callback, so the scene loads when the
        // fade calls it.
        FadePanel.Show(start_game);

        void start_game()
        {
            SceneManager.LoadScene(IN_GAME_SCENE_NAME);
        }
    }

    public void OnRerollPressed()
    {
        // Only the talent packages are refreshed after the reroll; the other widgets keep what
        // they showed.
        PlayerClass.RegenerateAllRunData();

        UpdateTalentPackages();
    }
}
