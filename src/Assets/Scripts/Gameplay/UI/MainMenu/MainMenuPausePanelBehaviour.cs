/*
 * Handles main-menu extras around the settings pause panel. It shows the reset-data button only
 * while the enter panel is shown and the compendium is closed. The pause input either opens
 * settings or closes the compendium. A reset-data shortcut asks for confirmation before clearing
 * save data.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPausePanelBehaviour : MonoBehaviour
{
    private UIManager uiManager;

    private PausePanel SettingsPanel;

    public GameObject ResetDataButton;
    public Panel EnterPanel;

    private ConfirmationPopupPanel confirmationPopupPanel;
    
    void Awake()
    {
        uiManager = Manager.Get<UIManager>();
        SettingsPanel = GetComponent<PausePanel>();

        EnterPanel.OnShown.AddListener(RefreshResetDataButton);
        EnterPanel.OnHidden.AddListener(RefreshResetDataButton);
        
        RefreshResetDataButton();
    }
    
    void Start()
    {
        // Start runs before the first Update, which reads this reference.
        confirmationPopupPanel = uiManager.GetPanel<ConfirmationPopupPanel>();
    }

    private void Update()
    {
        if (InputManager.TalentedActionSet.PauseGame.WasPressed && EnterPanel.Shown)
        {
            // With the compendium open, the pause input only closes it and skips the rest of this
            // frame.
            if (SettingsPanel.CompendiumPanel.Shown)
            {
                SettingsPanel.CompendiumPanel.Hide();
                return;
            }

            SettingsPanel.OnShowPressed();
        }

        if (SettingsPanel.CompendiumPanel.Shown)
        {
            // The reset button is hidden while the compendium is open, even if the enter panel is
            // shown.
            ResetDataButton.SetActive(false);
            return;
        }
        
        ResetDataButton.SetActive(EnterPanel.Shown);

        if (SettingsPanel.Hidden)
        {
            return;
        }

        // The shortcut is ignored until the confirmation popup reports DoneAcceptingInput.
        if (!confirmationPopupPanel.DoneAcceptingInput)
        {
            return;
        }
        
        if (InputManager.TalentedActionSet.ResetData.WasPressed)
        {
            OnResetDataPressed();
        }
    }
    
    private void RefreshResetDataButton()
    {
        ResetDataButton.SetActive(EnterPanel.Shown);
    }

    public void OnResetDataPressed()
    {
        string popup_text = Manager.Get<LocalizationManager>().GetLocalizedValue("General-DeleteSave");
        
        // Accepting resets save data; cancelling returns selection to the settings panel's
        // initially selected button.
        confirmationPopupPanel.Show(popup_text, ResetSaveData, SettingsPanel.SelectInitiallySelectedButton);
    }

    private void ResetSaveData()
    {
        SaveManager.ResetData();
    }
}
