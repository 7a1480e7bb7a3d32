/*
 * Manages a fixed set of relic slots for the selected class. Refresh fills the slots in order from
 * the class's relics, hides the spare slots and selects the first relic. The selection lives in
 * currentlySelectedRelic and is shared by mouse hover and gamepad stepping; RefreshSelectedStub
 * outlines the matching slot. In gamepad mode, Update steps the selection, toggles the selected
 * relic and feeds the gamepad tooltip. In mouse mode, hover drives the other tooltip.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;

public class RelicSelectStub : Stub
{
    public List<RelicStub> RelicStubs = new List<RelicStub>();

    public RelicTooltipPanel RelicTooltipPanel;
    public RelicTooltipPanel RelicTooltipPanel_Gamepad;

    public RunSetupPanel RunSetupPanel;

    private InputModeManager inputModeManager;

    private Relic currentlySelectedRelic;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < RelicStubs.Count; i++)
        {
            RelicStub stub = RelicStubs[i];

            stub.OnRelicHovered.AddListener(OnRelicHovered);
            stub.OnRelicDehovered.AddListener(OnRelicDehovered);
        }

        inputModeManager = Manager.Get<InputModeManager>();

        // When input switches to gamepad, the outline is redrawn, because hovering may have
        // cleared the selection.
        inputModeManager.OnMostRecentInputIsFromGamepadStateChanged.AddListener(OnInputModeChanged);
    }

    private void OnInputModeChanged()
    {
        if (!InputManager.GamepadInputEnabled)
        {
            return;
        }

        RefreshSelectedStub();
    }

    private RelicStub GetCurrentlySelectedRelicStub()
    {
        // Find the matching stub first
        RelicStub selected = RelicStubs.FirstOrDefault(r => r.CurrentRelic == currentlySelectedRelic);

        // If null, select first stub
        if (selected == null)
        {
            // Falls back to the first slot when no slot holds the stored relic, for example after
            // a dehover set it to null.
            selected = RelicStubs.FirstOrDefault();
            // Stores the fallback, so later steps and toggles act on the relic that is now
            // outlined.
            currentlySelectedRelic = selected.CurrentRelic;
        }

        return selected;
    }

    private void RefreshSelectedStub()
    {
        // Clears every outline first, so only the selected slot ends up marked.
        for (int i = 0; i < RelicStubs.Count; i++)
        {
            RelicStubs[i].SetDeselected();
        }

        RelicStub selected = GetCurrentlySelectedRelicStub();

        selected.SetSelected();
    }

    private void Update()
    {
        if (RunSetupPanel.Hidden)
        {
            // Don't allow input when we are hidden
            return;
        }

        if (!InputManager.GamepadInputEnabled)
        {
            RelicTooltipPanel_Gamepad.Hide();

            return;
        }

        // These are the same actions the mastery selector uses. RunSetupPanel activates only one
        // of the two per game mode, and inactive objects get no Update.
        if (InputManager.TalentedActionSet.MasteryUp.WasPressed)
        {
            SelectNextRelic();
        }

        if (InputManager.TalentedActionSet.MasteryDown.WasPressed)
        {
            SelectPreviousRelic();
        }

        if (InputManager.TalentedActionSet.ToggleRelic.WasPressed)
        {
            SaveManager.ToggleRelicEnabled(currentlySelectedRelic);
        }

        // In gamepad mode the mouse tooltip is cleared every frame while the gamepad tooltip
        // follows the selection.
        RelicTooltipPanel.Refresh(null);
        RelicTooltipPanel_Gamepad.Refresh(currentlySelectedRelic);
    }

    private void SelectNextRelic()
    {
        RelicStub current = GetCurrentlySelectedRelicStub();

        int currentIndex = RelicStubs.IndexOf(current);

        int newIndex = currentIndex + 1;

        // Stepping stops at the ends of the list; there is no wrap-around.
        if (newIndex >= RelicStubs.Count)
        {
            return;
        }

        currentlySelectedRelic = RelicStubs[newIndex].CurrentRelic;

        // Refresh
        RefreshSelectedStub();
    }

    private void SelectPreviousRelic()
    {
        RelicStub current = GetCurrentlySelectedRelicStub();

        int currentIndex = RelicStubs.IndexOf(current);

        int newIndex = currentIndex - 1;

        if (newIndex < 0)
        {
            return;
        }

        currentlySelectedRelic = RelicStubs[newIndex].CurrentRelic;

        // Refresh
        RefreshSelectedStub();
    }

    public void Refresh(PlayerClass player_class)
    {
        List<Relic> relics = player_class.GetRelics(false);

        for (int i = 0; i < RelicStubs.Count; i++)
        {
            RelicStub stub = RelicStubs[i];

            // Slots beyond the relic count are deactivated. If there are more relics than slots,
            // the extra relics get no slot.
            if (i >= relics.Count)
            {
                stub.gameObject.SetActive(false);
                continue;
            }

            stub.gameObject.SetActive(true);
            stub.Refresh(relics[i]);
        }

        // Selection resets to the first relic on every refresh, or to null when the class has
        // none.
        currentlySelectedRelic = relics.FirstOrDefault();

        RefreshSelectedStub();
    }

    private void OnRelicHovered(Relic relic)
    {
        // Hover is ignored in gamepad mode, so a stray pointer cannot override the stepped
        // selection.
        if (InputManager.GamepadInputEnabled)
        {
            return;
        }

        currentlySelectedRelic = relic;

        RelicTooltipPanel.Refresh(relic);
    }

    private void OnRelicDehovered(Relic relic)
    {
        if (InputManager.GamepadInputEnabled)
        {
            return;
        }

        // Clears only when leaving the relic that is current, so an exit from the previous slot
        // arriving after entering a new one leaves the new selection intact.
        if (relic != currentlySelectedRelic)
        {
            return;
        }

        currentlySelectedRelic = null;

        RelicTooltipPanel.Refresh(null);
    }
}
