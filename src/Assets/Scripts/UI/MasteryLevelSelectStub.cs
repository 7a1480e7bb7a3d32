/*
 * Drives a row of mastery-level buttons found under one parent, along with next and previous
 * arrows, a label, a hover tooltip and a gamepad tooltip. Awake numbers each child stub from 1
 * upward and routes its hover, dehover and click events back here. Every selection passes through
 * SelectMasteryLevel, which writes the level to SaveManager and then relabels, recolours the
 * arrows and refreshes every stub with the value SaveManager returns. Two SaveManager events
 * re-run the same display path, so the row follows changes made elsewhere. While the run setup
 * panel is shown, gamepad buttons step the level in Update.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MasteryLevelSelectStub : MonoBehaviour
{

    public TMP_Text MasteryLevelText;
    public Transform MasteryLevelStubParent;

    public MasteryLevelTooltip MasteryLevelTooltip;
    public MasteryLevelTooltip MasteryLevelTooltip_Gamepad;

    public Button NextMasteryLevelButton;
    public Image NextMasteryLevelImage;
    public Button PreviousMasteryLevelButton;
    public Image PreviousMasteryLevelImage;

    public RunSetupPanel RunSetupPanel;

    private List<MasteryLevelStub> MasteryLevelStubs = new List<MasteryLevelStub>();

    private void Awake()
    {
        // GetComponentsInChildren returns stubs in hierarchy order, so the child order under the
        // parent decides which level each stub represents.
        MasteryLevelStubs = MasteryLevelStubParent.GetComponentsInChildren<MasteryLevelStub>().ToList();

        for (int i = 0; i < MasteryLevelStubs.Count; i++)
        {
            // Index 0 becomes level 1, so no stub stands for level 0 even though the previous
            // arrow treats 0 as the floor.
            MasteryLevelStubs[i].SetMasteryLevel(i + 1);
            MasteryLevelStubs[i].OnHovered.AddListener(OnMasteryHovered);
            MasteryLevelStubs[i].OnDehovered.AddListener(OnMasteryDehovered);
            MasteryLevelStubs[i].OnClick.AddListener(OnMasteryClicked);
        }

        int previously_selected_mastery_level = SaveManager.GetPreviouslySelectedMasteryLevel();
        // Applies the saved selection at once, so the label and arrows are right before the first
        // frame.
        OnMasteryLevelSelected(previously_selected_mastery_level);

        SaveManager.OnHighestMasteryChanged.AddListener(OnHighestMasteryLevelChanged);
        SaveManager.OnPreviouslySelectedMasteryLevelChanged.AddListener(OnHighestMasteryLevelChanged);
    }

    private void OnDestroy()
    {
        // SaveManager is reached through its type, so its events would keep calling this destroyed
        // component if these listeners stayed registered.
        SaveManager.OnHighestMasteryChanged.RemoveListener(OnHighestMasteryLevelChanged);
        SaveManager.OnPreviouslySelectedMasteryLevelChanged.RemoveListener(OnHighestMasteryLevelChanged);
    }

    private void Update()
    {
        if (RunSetupPanel.Hidden)
        {
            // Don't allow input when we are hidden
            return;
        }

        // Outside gamepad mode, -1 clears the gamepad tooltip's level so a later gamepad frame
        // shows it afresh.
        if (!InputManager.GamepadInputEnabled)
        {
            MasteryLevelTooltip_Gamepad.SetMasteryLevel(-1);
            MasteryLevelTooltip_Gamepad.Hide();
            return;
        }

        if (InputManager.TalentedActionSet.MasteryUp.WasPressed)
        {
            SelectNextMasteryLevel();
        }

        if (InputManager.TalentedActionSet.MasteryDown.WasPressed)
        {
            SelectPreviousMasteryLevel();
        }

        // Runs every frame, but the tooltip returns early when the level is unchanged, so the text
        // is rebuilt only when the selection moves.
        MasteryLevelTooltip_Gamepad.SetMasteryLevel(SaveManager.GetPreviouslySelectedMasteryLevel());
    }

    private void OnHighestMasteryLevelChanged()
    {
        // Both SaveManager events land here, so the handler ignores which one fired and simply
        // re-reads the saved selection.
        int previously_selected_mastery_level = SaveManager.GetPreviouslySelectedMasteryLevel();

        OnMasteryLevelSelected(previously_selected_mastery_level);

        RefreshMasteryLevelStubs();
    }

    public void RefreshMasteryLevelStubs()
    {
        for (int i = 0; i < MasteryLevelStubs.Count; i++)
        {
            MasteryLevelStubs[i].Refresh();
        }
    }

    public void OnMasteryLevelSelected(int mastery_level)
    {
        // For example, with a selected level of 3 the label reads the localized "General-Mastery"
        // text, a space, then "3".
        MasteryLevelText.text = Manager.Get<LocalizationManager>().GetLocalizedValue("General-Mastery") + " " + mastery_level.ToString();

        // The next arrow is greyed only when the selection equals the highest unlocked level;
        // below that it stays white.
        NextMasteryLevelButton.image.color = mastery_level == SaveManager.GetHighestMasteryLevelUnlocked() ? Color.grey : Color.white;
        NextMasteryLevelImage.color = mastery_level == SaveManager.GetHighestMasteryLevelUnlocked() ? Color.grey : Color.white;
        // Level 0 is treated as the bottom of the range, so the previous arrow greys out there.
        PreviousMasteryLevelButton.image.color = mastery_level == 0 ? Color.grey : Color.white;
        PreviousMasteryLevelImage.color = mastery_level == 0 ? Color.grey : Color.white;

        RefreshMasteryLevelStubs();
    }

    public void OnMasteryHovered(int level)
    {
        MasteryLevelTooltip.SetMasteryLevel(level);
    }

    public void OnMasteryDehovered(int level)
    {
        // The dehovered level is ignored; -1 always makes the tooltip hide.
        MasteryLevelTooltip.SetMasteryLevel(-1);
    }

    public void OnMasteryClicked(int level)
    {
        SelectMasteryLevel(level);
    }

    public void SelectNextMasteryLevel()
    {
        int previously_selected_mastery_level = SaveManager.GetPreviouslySelectedMasteryLevel();
        // No bounds check here: a selection of 4 requests 5, and SelectMasteryLevel passes the
        // request to SaveManager.
        int new_selected_mastery_level = previously_selected_mastery_level + 1;

        SelectMasteryLevel(new_selected_mastery_level);
    }

    public void SelectPreviousMasteryLevel()
    {
        int previously_selected_mastery_level = SaveManager.GetPreviouslySelectedMasteryLevel();
        int new_selected_mastery_level = previously_selected_mastery_level - 1;

        SelectMasteryLevel(new_selected_mastery_level);
    }

    private void SelectMasteryLevel(int mastery_level)
    {
        // The returned level, not the requested one, drives the display, so any adjustment
        // SaveManager makes is what the player sees.
        int new_mastery_level = SaveManager.SetPreviouslySelectedMasteryLevel(mastery_level);

        OnMasteryLevelSelected(new_mastery_level);
    }
}
