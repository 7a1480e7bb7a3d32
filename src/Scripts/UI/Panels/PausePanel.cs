/*
 * Settings and pause menu: Awake loads each saved setting into its control and then subscribes a
 * handler that writes changes back through SaveManager, most of them also playing the UI click
 * sound. Four tabs (graphics, gameplay, input, audio) are switched by turning their root objects
 * on or off and dimming the tab headers. Visibility has two drivers: in the main menu, Update
 * shows or hides the panel every frame from shownInMainMenu; in game, the LevelManager pause event
 * calls Show or Hide. Popup panels are looked up in Start, so Update and ShowGamepadIcons need
 * Start to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanel : Panel
{
	public bool IsInMainMenu => gameFlowManager.ActiveGameState == GameState.MainMenu;

    public bool IsInGame => gameFlowManager.ActiveGameState == GameState.InGame;

    /// <summary>
    /// Gamepad prompts are suppressed while either popup is up; both popup fields are only assigned
    /// in Start.
    /// </summary>
    public override bool ShowGamepadIcons => base.ShowGamepadIcons && !confirmationPopupPanel.Shown && !bindingPopupPanel.Shown;

    public override bool BlockInitialButtonSelection => CompendiumPanel.Shown;

    protected override void Awake()
    {
        base.Awake();

		// Needed so the panel can close itself when the compendium was opened from the enter panel
		// rather than from this panel.
		CompendiumPanel.OnHiddenStarted.AddListener(OnCompendiumPanelHidden);

        gameFlowManager = Manager.Get<GameFlowManager>();
        // The listener handles later state changes, and the direct call sets up the current one;
        // InitialiseForGameState ignores a state it has already handled.
        gameFlowManager.OnGameStateChanged.AddListener(InitialiseForGameState);
        InitialiseForGameState(gameFlowManager.ActiveGameState);

        // Each control gets its saved value before its listener is attached, so loading does not
        // write the value straight back or play the click sound.
        MusicVolumeSlider.value = SaveManager.GetMusicVolume();
        MusicVolumeSlider.onValueChanged.AddListener(OnMusicVolumeSliderUpdated);

        SFXVolumeSlider.value = SaveManager.GetSFXVolume();
        SFXVolumeSlider.onValueChanged.AddListener(OnSFXVolumeSliderUpdated);

        LockMusicSpeedToggle.isOn = SaveManager.GetMusicSpeedLocked();
        LockMusicSpeedToggle.onValueChanged.AddListener(OnMusicSpeedLockedUpdated);

        DisableScreenShakeToggle.isOn = SaveManager.GetScreenShakeDisabled();
        DisableScreenShakeToggle.onValueChanged.AddListener(OnScreenShakeDisableUpdated);

        StreamerModeToggle.isOn = SaveManager.GetStreamerModeEnabled();
        StreamerModeToggle.onValueChanged.AddListener(OnStreamerModeUpdated);

        DisablePostEffectsToggle.isOn = SaveManager.GetPostEffectsDisabled();
        DisablePostEffectsToggle.onValueChanged.AddListener(OnPostEffectsDisabledUpdated);

		EnemyVFXDisabledToggle.isOn = SaveManager.GetEnemyVFXDisabled();
		EnemyVFXDisabledToggle.onValueChanged.AddListener(OnEnemyVFXDisabledUpdated);

		RunInBackgroundToggle.isOn = SaveManager.GetRunInBackground();
		RunInBackgroundToggle.onValueChanged.AddListener(OnRunInBackgroundUpdated);

		EnableDamageNumbersToggle.isOn = SaveManager.GetDamageNumbersEnabled();
		EnableDamageNumbersToggle.onValueChanged.AddListener(OnDamageNumbersEnabledUpdated);

		FullscreenToggle.isOn = SaveManager.GetFullscreenEnabled();
        FullscreenToggle.onValueChanged.AddListener(OnFullscreenEnabledUpdated);

        SaveManager.RefreshResolutionAndFullscreen();
        ResolutionDropdown.ClearOptions();
        // Options are built from Screen.resolutions in the same order, so a dropdown index is also
        // an index into Screen.resolutions, which OnResolutionValueChanged relies on.
        ResolutionDropdown.AddOptions(Screen.resolutions.Select(r => r.ToString()).ToList());
        // Array.IndexOf returns -1 when the saved resolution is not among the listed ones.
        int resolutionIndex = Array.IndexOf(Screen.resolutions, SaveManager.GetResolution());
        ResolutionDropdown.SetValueWithoutNotify(resolutionIndex);

        ResolutionDropdown.onValueChanged.AddListener(OnResolutionValueChanged);

        if(IsInGame)
        {
            LanguageDropdown.gameObject.SetActive(false);

			// It looks like not having a language dropdown in this menu panel causes it to not link up?
			// Given we don't need it for the game flow, manually hook up
			Navigation navigation = RunInBackgroundToggle.navigation;
			navigation.selectOnDown = null;
			RunInBackgroundToggle.navigation = navigation;
        }
        else
        {
            LanguageDropdown.ClearOptions();
            List<string> availableLanguages = new List<string>();
            // Only the first two Language values are listed, and each option's index equals its
            // enum value, so OnLanguageChanged casts the index straight back; option 1 becomes
            // (Language)1.
            for(int i = 0; i < 2; i++)
            {
                string languageName = localizationManager.GetLanguageName((Language)i);
                availableLanguages.Add(languageName);
            }
            LanguageDropdown.AddOptions(availableLanguages);
            LanguageDropdown.SetValueWithoutNotify((int)localizationManager.GetLanguage());

            LanguageDropdown.onValueChanged.AddListener(OnLanguageChanged);
        }

        AutoFireToggle.isOn = SaveManager.GetAutoFireEnabled();
        AutoFireToggle.onValueChanged.AddListener(OnAutoFireEnabledUpdated);

        ZoomSpeedSlider.value = SaveManager.GetZoomSpeed();
        ZoomSpeedSlider.onValueChanged.AddListener(OnZoomSpeedUpdated);

        SlowModeToggle.isOn = SaveManager.GetSlowModeEnabled();
        SlowModeToggle.onValueChanged.AddListener(OnSlowModeEnabledUpdated);

        AlwaysShowStatsToggle.isOn = SaveManager.GetAlwaysShowStatsEnabled();
        AlwaysShowStatsToggle.onValueChanged.AddListener(OnAlwaysShowStatsEnabledUpdated);

        GamepadInputDisabledToggle.isOn = SaveManager.GetGamepadInputDisabled();
        GamepadInputDisabledToggle.onValueChanged.AddListener(OnGamepadInputDisabledUpdated);

        DamageNumberSizeSlider.value = SaveManager.GetDamageNumberSize();
        DamageNumberSizeSlider.onValueChanged.AddListener(OnDamageNumberSizeUpdatedUpdated);
        // The size slider is shown only while damage numbers are enabled;
        // OnDamageNumbersEnabledUpdated keeps this in sync.
        DamageNumberSliderStub.SetActive(SaveManager.GetDamageNumbersEnabled());
    }

    /// <summary>
    /// Acts only when the compendium was opened through OnCompendiumPressedFromEnterPanel. The flag
    /// is cleared first, so later closes of a compendium opened from this panel leave it open.
    /// shownInMainMenu is cleared as well, otherwise the next main-menu Update would show the panel
    /// again.
    /// </summary>
    private void OnCompendiumPanelHidden()
    {
		if(!mostRecentCompendiumPressWasFromEnterPanel)
		{
			return;
		}
		mostRecentCompendiumPressWasFromEnterPanel = false;

		HideFast(false);

		if((EnterPanel != null) && EnterPanel.Shown)
		{
			// This will pop up the enter panel instead of this, and then when you hit back,
			// it will take you back to the main menu as required instead of showing the pause panel
			EnterPanel.SelectInitiallySelectedButton();
		}
		shownInMainMenu = false;
    }

	public override void SelectInitiallySelectedButton()
	{
		// The target must be updated before the base selection runs, so focus lands on the active
		// tab's first control.
		RefreshInitiallySelectedGameObject();
		base.SelectInitiallySelectedButton();
	}

	/// <summary>
	/// The input tab has no entry here, so while it is active the previously chosen object is kept.
	/// </summary>
	void RefreshInitiallySelectedGameObject()
	{
		if(GraphicsPanel.activeInHierarchy)
		{
			InitiallySelectedGameObject = GraphicsInitiallySelectedObject;
		}
		else if(AudioPanel.activeInHierarchy)
		{
			InitiallySelectedGameObject = AudioInitiallySelectedObject;
		}
		else if(GameplayPanel.activeInHierarchy)
        {
			InitiallySelectedGameObject = GameInitiallySelectedObject;
        }
	}

    void Start()
    {
        // Update checks the confirmation and binding popups without a null check, while
        // runInfoPanel is checked for null.
        confirmationPopupPanel = Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>();
        bindingPopupPanel = Manager.Get<UIManager>().GetPanel<BindingPopupPanel>();
		runInfoPanel = Manager.Get<UIManager>().GetPanel<RunInfoPanel>();
	}

    protected override void Update()
    {
        base.Update();

        // Show returns early when the panel is already visible, so calling it every frame does not
        // reset the tab.
        if(IsInMainMenu)
        {
            if(shownInMainMenu)
            {
	            Show();
            }
            else
            {
	            Hide();
            }
        }

        // All shortcuts wait until this panel, every popup and the compendium have finished taking
        // input.
        if(!CanAcceptInput || !confirmationPopupPanel.DoneAcceptingInput || !bindingPopupPanel.DoneAcceptingInput || (runInfoPanel != null && !runInfoPanel.DoneAcceptingInput))
        {
			return;
		}

        if(!CompendiumPanel.DoneAcceptingInput)
        {
            return;
        }

        // Back only clears the flag; the hide happens on the next frame's main-menu branch.
        if(InputManager.TalentedActionSet.Back.WasPressed && IsInMainMenu)
        {
            shownInMainMenu = false;
			if((EnterPanel != null) && EnterPanel.Shown)
			{
				EnterPanel.SelectInitiallySelectedButton();
			}
        }

		// The compendium shortcut works only while its button is active, and the input tab turns
		// that button off.
		if(InputManager.TalentedActionSet.ShowCompendium.WasPressed && CompendiumButton.gameObject.activeInHierarchy)
		{
			OnCompendiumPressed();
		}

		if(InputManager.TalentedActionSet.ReturnToMainMenu.WasPressed && MainMenuButton.gameObject.activeInHierarchy)
		{
			OnMainMenuPressed();
		}

		// The tab order is Graphics, Gameplay, Input, Audio. Next does nothing on Audio and
		// previous does nothing on Graphics, so there is no wrap-around.
		if(InputManager.TalentedActionSet.SelectNextTab.WasPressed)
        {
            if(GraphicsPanel.gameObject.activeInHierarchy)
            {
				OnGameplayPanelShown();
            }
            else if(GameplayPanel.gameObject.activeInHierarchy)
            {
				OnInputPanelShown();
            }
            else if(InputPanel.gameObject.activeInHierarchy)
            {
				OnAudioPanelShown();
            }
		}
		if(InputManager.TalentedActionSet.SelectPreviousTab.WasPressed)
        {
            if(AudioPanel.gameObject.activeInHierarchy)
            {
				OnInputPanelShown();
            }
            else if(InputPanel.gameObject.activeInHierarchy)
            {
				OnGameplayPanelShown();
            }
            else if(GameplayPanel.gameObject.activeInHierarchy)
            {
				OnGraphicsPanelShown();
            }
		}
    }

	/// <summary>
	/// Every fresh show opens on the Graphics tab; an already visible panel is left untouched.
	/// </summary>
	public override void Show()
	{
		if(!Hidden)
		{
			return;
		}

		OnGraphicsPanelShown();
		base.Show();
	}

	public void OnInputPanelShown()
	{
		// Hiding the compendium button on this tab also disables the ShowCompendium shortcut in
		// Update.
		CompendiumButton.gameObject.SetActive(false);

		GraphicsPanelTab.alpha = FADED_BUTTON_ALPHA;
		GameplayPanelTab.alpha = FADED_BUTTON_ALPHA;
		AudioPanelTab.alpha = FADED_BUTTON_ALPHA;
		InputPanelTab.alpha = 1f;

		GraphicsPanel.SetActive(false);
		GameplayPanel.SetActive(false);
		AudioPanel.SetActive(false);
		InputPanel.SetActive(true);

		// Bindings may have changed since the tab was last open, so the list is redrawn.
		RebindingPanel.RefreshCurrentCategory();

		if(InputManager.GamepadInputEnabled)
		{
			SelectInitiallySelectedButton();
		}
	}

	public void OnGraphicsPanelShown()
	{
		CompendiumButton.gameObject.SetActive(true);

		GraphicsPanelTab.alpha = 1f;
		GameplayPanelTab.alpha = FADED_BUTTON_ALPHA;
		AudioPanelTab.alpha = FADED_BUTTON_ALPHA;
		InputPanelTab.alpha = FADED_BUTTON_ALPHA;

		GraphicsPanel.SetActive(true);
		GameplayPanel.SetActive(false);
		AudioPanel.SetActive(false);
		InputPanel.SetActive(false);

		if(InputManager.GamepadInputEnabled)
		{
			SelectInitiallySelectedButton();
		}
	}

	public void OnGameplayPanelShown()
	{
		CompendiumButton.gameObject.SetActive(true);

		GraphicsPanelTab.alpha = FADED_BUTTON_ALPHA;
		GameplayPanelTab.alpha = 1f;
		AudioPanelTab.alpha = FADED_BUTTON_ALPHA;
		InputPanelTab.alpha = FADED_BUTTON_ALPHA;

		GraphicsPanel.SetActive(false);
		GameplayPanel.SetActive(true);
		AudioPanel.SetActive(false);
		InputPanel.SetActive(false);

		if(InputManager.GamepadInputEnabled)
		{
			SelectInitiallySelectedButton();
		}
	}

	public void OnAudioPanelShown()
	{
		CompendiumButton.gameObject.SetActive(true);

		GraphicsPanelTab.alpha = FADED_BUTTON_ALPHA;
		GameplayPanelTab.alpha = FADED_BUTTON_ALPHA;
		AudioPanelTab.alpha = 1f;
		InputPanelTab.alpha = FADED_BUTTON_ALPHA;

		GraphicsPanel.SetActive(false);
		GameplayPanel.SetActive(false);
		AudioPanel.SetActive(true);
		InputPanel.SetActive(false);

		if(InputManager.GamepadInputEnabled)
		{
			SelectInitiallySelectedButton();
		}
	}

	/// <summary>
	/// This starts at GameState's default value, so a first call with that same value returns at
	/// once.
	/// </summary>
	GameState initialisedGamestate;

    void InitialiseForGameState(GameState gamestate)
    {
        if(gamestate == initialisedGamestate)
        {
            return;
        }

        // Both checks read the manager's active state rather than the parameter.
        if(IsInGame)
        {
            levelManager = Manager.Get<LevelManager>();
            // levelManager is only assigned here, so the in-game branches of OnContinuePressed and
            // OnShowPressed need the in-game state to have been initialised.
            levelManager.OnPauseStateSet.AddListener(OnPauseStateSet);
        }

        if(IsInMainMenu)
		{
			MainMenuButton.SetActive(false);
			RunInfoButton.SetActive(false);
        }

        initialisedGamestate = gamestate;
    }

    public override void Hide()
    {
	    base.Hide();

        if(IsInGame)
        {
            // Clearing the selection in game leaves no hidden menu control focused once play
            // resumes.
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public void OnContinuePressed()
    {
        // In the main menu, clearing the flag lets Update hide the panel; in game, toggling pause
        // leads to Hide through OnPauseStateSet.
        if(IsInMainMenu)
        {
            shownInMainMenu = false;
        }
        else
        {
            levelManager.TogglePause();
        }
    }

    public void OnShowPressed()
    {
        if(IsInMainMenu)
        {
            shownInMainMenu = true;
        }
        else
        {
            levelManager.TogglePause();
        }
    }

    public void OnMainMenuPressed()
    {
        // Runs only when the player confirms; cancelling calls SelectInitiallySelectedButton to
        // restore focus on this panel.
        void OnConfirmPressed()
        {
            SceneManager.LoadScene("MainMenu");
        }

        string message = Manager.Get<LocalizationManager>().GetLocalizedValue("General-RunProgress");
        confirmationPopupPanel.Show(message, OnConfirmPressed, SelectInitiallySelectedButton);
    }

	public void OnCompendiumPressedFromEnterPanel()
	{
		// The flag must be set before the compendium opens, because OnCompendiumPanelHidden reads
		// it when the compendium closes.
		mostRecentCompendiumPressWasFromEnterPanel = true;
		OnCompendiumPressed();
	}

    public void OnCompendiumPressed()
    {
        CompendiumPanel.Show();
    }

    void OnMusicVolumeSliderUpdated(float value)
    {
        // The slider's own value is saved rather than the event argument; no click sound plays
        // here, unlike the SFX slider.
        SaveManager.SetMusicVolume(MusicVolumeSlider.value);
    }

    void OnSFXVolumeSliderUpdated(float value)
    {
        SaveManager.SetSFXVolume(SFXVolumeSlider.value);

        // The click limits itself to one every 0.25 s of unscaled time while dragging. Changes at
        // 1.0, 1.1 and 1.3 s play a sound at 1.0 and 1.3 only.
        if(Time.unscaledTime - lastSFXSliderSound > TIME_BETWEEN_SFX_SLIDER_SOUNDS)
        {
            uiManager.OnButtonClicked.Invoke(null);
            lastSFXSliderSound = Time.unscaledTime;
        }
    }

    void OnMusicSpeedLockedUpdated(bool value)
    {
        SaveManager.SetMusicSpeedLocked(LockMusicSpeedToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnScreenShakeDisableUpdated(bool value)
    {
        SaveManager.SetScreenShakeDisabled(DisableScreenShakeToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

	void OnDamageNumbersEnabledUpdated(bool value)
	{
		SaveManager.SetDamageNumbersEnabled(EnableDamageNumbersToggle.isOn);
		uiManager.OnButtonClicked.Invoke(null);

        // The visibility is re-read from SaveManager after saving, so the size slider follows the
        // stored value.
        DamageNumberSliderStub.SetActive(SaveManager.GetDamageNumbersEnabled());
	}

    void OnPostEffectsDisabledUpdated(bool value)
    {
        SaveManager.SetPostEffectsDisabled(DisablePostEffectsToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

	void OnEnemyVFXDisabledUpdated(bool value)
	{
		SaveManager.SetEnemyVFXDisabled(EnemyVFXDisabledToggle.isOn);
		uiManager.OnButtonClicked.Invoke(null);
	}

	void OnRunInBackgroundUpdated(bool value)
	{
		SaveManager.SetRunInBackground(RunInBackgroundToggle.isOn);
		uiManager.OnButtonClicked.Invoke(null);
	}

    void OnStreamerModeUpdated(bool value)
    {
        SaveManager.SetStreamerModeEnabled(StreamerModeToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnFullscreenEnabledUpdated(bool value)
    {
        SaveManager.SetFullscreenEnabled(FullscreenToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnResolutionValueChanged(int value)
    {
        // ResolutionDropdown.value indexes Screen.resolutions directly, which depends on the
        // option order built in Awake.
        SaveManager.SetResolution(Screen.resolutions[ResolutionDropdown.value]);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnLanguageChanged(int value)
    {
        SaveManager.SetLanguage((Language)value);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnAutoFireEnabledUpdated(bool value)
    {
        SaveManager.SetAutoFireEnabled(AutoFireToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnSlowModeEnabledUpdated(bool value)
    {
        SaveManager.SetSlowModeEnabled(SlowModeToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnAlwaysShowStatsEnabledUpdated(bool value)
    {
        SaveManager.SetAlwaysShowStatsEnabled(AlwaysShowStatsToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnGamepadInputDisabledUpdated(bool value)
    {
        SaveManager.SetGamepadInputDisabled(GamepadInputDisabledToggle.isOn);
        uiManager.OnButtonClicked.Invoke(null);
    }

    void OnZoomSpeedUpdated(float value)
    {
        SaveManager.SetZoomSpeed(ZoomSpeedSlider.value);
    }

	void OnDamageNumberSizeUpdatedUpdated(float value)
	{
		SaveManager.SetDamageNumberSize(DamageNumberSizeSlider.value);
	}

    void OnPauseStateSet()
    {
        // The panel follows LevelManager's pause state, so pausing and resuming in game open and
        // close it.
        if(levelManager.Paused)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    LevelManager levelManager;
    GameFlowManager gameFlowManager;

    public EnterPanel EnterPanel;

	[Header("Graphics Panel")]
	public GameObject GraphicsInitiallySelectedObject;
	public CanvasGroup GraphicsPanelTab;
	public GameObject GraphicsPanel;
	public TMP_Dropdown ResolutionDropdown;
	public Toggle FullscreenToggle;
	public Toggle DisableScreenShakeToggle;
	public Toggle DisablePostEffectsToggle;
	public Toggle EnemyVFXDisabledToggle;
	public Toggle RunInBackgroundToggle;
    public TMP_Dropdown LanguageDropdown;

    [Header("Game Panel")]
	public GameObject GameInitiallySelectedObject;
	public CanvasGroup GameplayPanelTab;
	public GameObject GameplayPanel;
	public Slider ZoomSpeedSlider;
	public Toggle AutoFireToggle;
	public Toggle SlowModeToggle;
	public Toggle AlwaysShowStatsToggle;
	public Toggle GamepadInputDisabledToggle;
	public Toggle EnableDamageNumbersToggle;
	public GameObject DamageNumberSliderStub;
	public Slider DamageNumberSizeSlider;
	
	[Header("Audio Panel")]
	public GameObject AudioInitiallySelectedObject;
	public CanvasGroup AudioPanelTab;
	public GameObject AudioPanel;
	public Slider MusicVolumeSlider;
	public Slider SFXVolumeSlider;
    public Toggle LockMusicSpeedToggle;
    public Toggle StreamerModeToggle;

	[Header("Input Panel")]
	public CanvasGroup InputPanelTab;
	public GameObject InputPanel;
	public RebindingPanel RebindingPanel;

	[Header("Compendium")]
	public UnityEngine.UI.Button CompendiumButton;
    public CompendiumPanel CompendiumPanel;

	[Header("Buttons")]
	public GameObject MainMenuButton;
	public GameObject RunInfoButton;

    /// <summary>
    /// Alpha applied to the headers of inactive tabs; the active tab's header uses 1.
    /// </summary>
    const float FADED_BUTTON_ALPHA = 0.75f;

    const float TIME_BETWEEN_SFX_SLIDER_SOUNDS = 0.25f;

    float lastSFXSliderSound;

    /// <summary>
    /// Desired visibility while in the main menu; Update applies it each frame.
    /// </summary>
    bool shownInMainMenu;

	bool mostRecentCompendiumPressWasFromEnterPanel;

	ConfirmationPopupPanel confirmationPopupPanel;
    BindingPopupPanel bindingPopupPanel;
	RunInfoPanel runInfoPanel;
}
