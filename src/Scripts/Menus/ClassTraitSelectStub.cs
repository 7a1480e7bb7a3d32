/*
 * Shows a class's level and its trait rows, and routes hover events from each row's two talent
 * stubs to tooltips. Awake subscribes to every pair, and any pair's selection change redraws all
 * pairs. SetClass stores the class and asks each pair to redraw itself with its index. Hovering
 * uses the ability tooltip for AbilityGainTalent and the talent tooltip otherwise, with the mouse
 * or gamepad variant chosen by the input mode at call time.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI stub that shows the names of several trait talents
/// in a stack next to the trait talent levels and lets the player select
/// one of the two talents for a given trait talent level
/// </summary>
public class ClassTraitSelectStub : Stub
{
    public List<TraitTalentPair> TraitTalentPairs = new List<TraitTalentPair>();
    public TMP_Text ClassLevel;
    public Slider ClassLevelingProgressBar;

    public TalentTooltipPanel TalentTooltipPanel;
    public TalentTooltipPanel TalentTooltipPanel_Gamepad;
    public AbilityTooltipPanel AbilityTooltipPanel;
    public AbilityTooltipPanel AbilityTooltipPanel_Gamepad;

    /// <summary>
    /// Set by SetClass; it must be set before a pair raises a selection change, since the redraw
    /// passes it to every pair.
    /// </summary>
    private PlayerClass currentPlayerClass;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < TraitTalentPairs.Count; i++)
        {
            TraitTalentPair currentPair = TraitTalentPairs[i];
            currentPair.LeftTalentStub.OnTalentHovered.AddListener(HoverTalent);
            currentPair.LeftTalentStub.OnTalentDehovered.AddListener(DehoverTalent);

            currentPair.RightTalentStub.OnTalentHovered.AddListener(HoverTalent);
            currentPair.RightTalentStub.OnTalentDehovered.AddListener(DehoverTalent);

            // One pair's selection can affect the others' display, so every pair is redrawn, not
            // just the one that changed.
            currentPair.OnTraitSelectionChanged.AddListener(RefreshTraitTalentPairs);
            currentPair.OnTraitTalentSelected.AddListener(OnTraitTalentSelected);
        }
    }

    void Update()
    {
        // While mouse input is active, the gamepad tooltips are cleared every frame so they do not
        // linger after a switch from gamepad.
        if (InputManager.GamepadInputEnabled)
        {
            return;
        }

        TalentTooltipPanel_Gamepad.CurrentlyHoveredTalent = null;
        AbilityTooltipPanel_Gamepad.SetAbility(null, false);
    }

    /// <summary>
    /// Set the class to display the trait levels and talent choices for
    /// </summary>
    public void SetClass(PlayerClass player_class)
    {
        currentPlayerClass = player_class;
        ClassLevel.text = player_class.Level.ToString();
        // The cast avoids integer division; for example, level 5 with a max of 20 gives 0.25
        // instead of 0.
        ClassLevelingProgressBar.value = (float)player_class.Level / ClassData.MaxLevel;
        RefreshTraitTalentPairs();
    }

    private void RefreshTraitTalentPairs()
    {
        for (int i = 0; i < TraitTalentPairs.Count; i++)
        {
            // Each pair receives its position in TraitTalentPairs as its row index.
            TraitTalentPairs[i].SetTalentPair(currentPlayerClass, i);
        }
    }

    private void OnTraitTalentSelected(Talent talent)
    {
        // Both tooltip kinds are cleared first, because the previously shown tooltip may be of the
        // other kind than the newly selected talent's.
        ClearTooltips();
        HoverTalent(talent);
    }

    public void ClearTooltips()
    {
        GetAbilityTooltipPanel().SetAbility(null, false);
        GetTalentTooltipPanel().CurrentlyHoveredTalent = null;
    }

    public void HoverTalent(Talent talent)
    {
        // Ability-granting talents show the granted ability's tooltip instead of the talent
        // tooltip, and the early return keeps the talent tooltip untouched.
        if (talent is AbilityGainTalent abilityGainTalent)
        {
            GetAbilityTooltipPanel().SetAbility(abilityGainTalent.AbilityToGain, true);
            return;
        }

        GetTalentTooltipPanel().CurrentlyHoveredTalent = talent;
    }

    public void DehoverTalent(Talent talent)
    {
        if (talent is AbilityGainTalent abilityGainTalent)
        {
            GetAbilityTooltipPanel().SetAbility(null, false);
            return;
        }

        GetTalentTooltipPanel().CurrentlyHoveredTalent = null;
    }

    /// <summary>
    /// Chosen at each call, so a hover and its dehover go to whichever panel matches the input mode
    /// at that moment.
    /// </summary>
    private TalentTooltipPanel GetTalentTooltipPanel()
    {
        return InputManager.GamepadInputEnabled ? TalentTooltipPanel_Gamepad : TalentTooltipPanel;
    }

    private AbilityTooltipPanel GetAbilityTooltipPanel()
    {
        return InputManager.GamepadInputEnabled ? AbilityTooltipPanel_Gamepad : AbilityTooltipPanel;
    }
}
