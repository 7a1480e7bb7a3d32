/*
 * Defines an InControl PlayerActionSet whose public PlayerAction fields are created and bound by
 * reflection from a table of default keybindings, with per-action overrides read from and written
 * through SaveManager. The constructor fills DefaultKeybindings and then refreshes every entry.
 * RefreshKeybindingState finds the field whose name equals the entry's InputActionReference
 * string, creates its PlayerAction if the field is still null, clears its bindings and adds them
 * again from the saved override if there is one, otherwise from the default. AddKeybindingOverride
 * and ResetToDefaults change the saved overrides and then refresh, so live bindings always follow
 * the save data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;

public class TalentedActionSet : PlayerActionSet
{
    /// <summary>
    /// These fields start null and are only assigned inside RefreshKeybindingState, which finds
    /// each one by reflection from the string in its DefaultKeybindings entry. A field's name and
    /// its entry's nameof must therefore stay identical, and a field left without an entry would
    /// never be created.
    /// </summary>
    public PlayerAction AttackUp;
    public PlayerAction AttackDown;
    public PlayerAction AttackLeft;
    public PlayerAction AttackRight;

    /// <summary>
    /// The keyboard defaults are number keys 1 to 5, with J, K, L, Semicolon and Quote as second
    /// keys. The gamepad defaults are Action1 to Action4 and LeftTrigger.
    /// </summary>
    public PlayerAction Ability0;
    public PlayerAction Ability1;
    public PlayerAction Ability2;
    public PlayerAction Ability3;
    public PlayerAction Ability4;
    public PlayerAction PetTheDog;
    /// <summary>
    /// StopFire and HidePurchasedTalents have identical defaults: either Shift key plus the right
    /// stick button. Nothing in this class stops two actions from sharing an input.
    /// </summary>
    public PlayerAction StopFire;
    public PlayerAction HidePurchasedTalents;
    public PlayerAction ToggleStats;
    public PlayerAction GameSpeedUp;
    public PlayerAction GameSpeedDown;
    public PlayerAction ReturnToMostRecentTalent;

    /// <summary>
    /// Menu actions reuse gamepad controls heavily. For example, Action3 is the default for
    /// ToggleRelic, NextMastery, Retry, ReturnToMainMenu, Craft and several more, and LeftBumper
    /// serves MasteryDown, SelectPreviousTab, ShowOverviewPanel and ChangeChromoprism.
    /// </summary>
    public PlayerAction PauseGame;
    public PlayerAction Back;
    public PlayerAction Confirm;
    public PlayerAction SelectNextTab;
    public PlayerAction SelectPreviousTab;
    public PlayerAction MasteryUp;
    public PlayerAction MasteryDown;
    public PlayerAction SelectNextSkin;
    public PlayerAction SelectPreviousSkin;
    public PlayerAction ToggleRelic;
    public PlayerAction EternalNightmare;
    public PlayerAction NextMastery;
    public PlayerAction Retry;

    public PlayerAction ShowOverviewPanel;
    public PlayerAction ShowStatisticsPanel;
    public PlayerAction ShowRunInfo;
    public PlayerAction ShowCompendium;
    public PlayerAction ReturnToMainMenu;
    public PlayerAction ShowNextTalents;
    public PlayerAction ShowPreviousTalents;
    public PlayerAction SelectNextStatisticsTab;
    public PlayerAction SelectPreviousStatisticsTab;

    public PlayerAction ViewTalentTree;
    public PlayerAction RerollTalentShop;

    public PlayerAction Craft;
    public PlayerAction RemoveAllIngredients;

    public PlayerAction Donate1;
    public PlayerAction Donate5;

    public PlayerAction DropdownLeft;
    public PlayerAction DropdownRight;

    /// <summary>
    /// Pan actions default to the right stick and Nav actions to the left stick. The Nav actions
    /// use the same stick directions as the Attack actions.
    /// </summary>
    public PlayerAction ExitTalentTree;
    public PlayerAction PanTalentTreeUp;
    public PlayerAction PanTalentTreeDown;
    public PlayerAction PanTalentTreeLeft;
    public PlayerAction PanTalentTreeRight;
    public PlayerAction NavTalentTreeUp;
    public PlayerAction NavTalentTreeDown;
    public PlayerAction NavTalentTreeLeft;
    public PlayerAction NavTalentTreeRight;
    public PlayerAction ZoomOut;
    public PlayerAction ZoomIn;

    public PlayerAction ResetData;
    public PlayerAction RestartRun;
    public PlayerAction AutoFireToggle;
    public PlayerAction SelectRandomCharacter;
    public PlayerAction RandomizeWorldToggle;
    public PlayerAction ChangeEnvironment;
    public PlayerAction ChangeChromoprism;
    public PlayerAction BeginWavesMode;

    /// <summary>
    /// Holds the factory bindings, one per action name. It is never modified after construction:
    /// overrides are stored through SaveManager, and AddKeybindingOverride copies an entry rather
    /// than editing it.
    /// </summary>
    public List<Keybinding> DefaultKeybindings;

    /// <summary>
    /// The refresh must run after the list is built, because it reads DefaultKeybindings. Saved
    /// overrides are also read here, so SaveManager must be able to return them as soon as the set
    /// is constructed.
    /// </summary>
    public TalentedActionSet() : base()
    {
        // Each entry has two keyboard-or-mouse slots (Key0/Mouse0 and Key1/Mouse1) and two gamepad
        // slots. Slots not set here keep Keybinding's own defaults, and RefreshKeybindingState
        // skips any slot equal to None.
        DefaultKeybindings = new List<Keybinding>
        {
            new Keybinding
            {
                // With no override saved, AttackUp gets four bindings: W, UpArrow, LeftStickUp and
                // DPadUp. PetTheDog gets only LeftStickButton, and RestartRun gets only R.
                InputActionReference = nameof(AttackUp),
                Key0 = Key.W,
                Key1 = Key.UpArrow,
                InputControlType0 = InputControlType.LeftStickUp,
                InputControlType1 = InputControlType.DPadUp
            },
            new Keybinding
            {
                InputActionReference = nameof(AttackDown),
                Key0 = Key.S,
                Key1 = Key.DownArrow,
                InputControlType0 = InputControlType.LeftStickDown,
                InputControlType1 = InputControlType.DPadDown
            },
            new Keybinding
            {
                InputActionReference = nameof(AttackLeft),
                Key0 = Key.A,
                Key1 = Key.LeftArrow,
                InputControlType0 = InputControlType.LeftStickLeft,
                InputControlType1 = InputControlType.DPadLeft
            },
            new Keybinding
            {
                InputActionReference = nameof(AttackRight),
                Key0 = Key.D,
                Key1 = Key.RightArrow,
                InputControlType0 = InputControlType.LeftStickRight,
                InputControlType1 = InputControlType.DPadRight
            },
            new Keybinding
            {
                InputActionReference = nameof(Ability0),
                Key0 = Key.Key1,
                Key1 = Key.J,
                InputControlType0 = InputControlType.Action1
            },
            new Keybinding
            {
                InputActionReference = nameof(Ability1),
                Key0 = Key.Key2,
                Key1 = Key.K,
                InputControlType0 = InputControlType.Action2
            },
            new Keybinding
            {
                InputActionReference = nameof(Ability2),
                Key0 = Key.Key3,
                Key1 = Key.L,
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(Ability3),
                Key0 = Key.Key4,
                Key1 = Key.Semicolon,
                InputControlType0 = InputControlType.Action4
            },
            new Keybinding
            {
                InputActionReference = nameof(Ability4),
                Key0 = Key.Key5,
                Key1 = Key.Quote,
                InputControlType0 = InputControlType.LeftTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(ToggleStats),
                Key0 = Key.C,
                InputControlType0 = InputControlType.RightTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(StopFire),
                Key0 = Key.LeftShift,
                Key1 = Key.RightShift,
                InputControlType0 = InputControlType.RightStickButton
            },
            new Keybinding
            {
                InputActionReference = nameof(HidePurchasedTalents),
                Key0 = Key.LeftShift,
                Key1 = Key.RightShift,
                InputControlType0 = InputControlType.RightStickButton
            },
            new Keybinding
            {
                InputActionReference = nameof(ReturnToMostRecentTalent),
                Key0 = Key.Space,
                InputControlType0 = InputControlType.LeftStickButton
            },
            new Keybinding
            {
                InputActionReference = nameof(PetTheDog),
                InputControlType0 = InputControlType.LeftStickButton
            },
            new Keybinding
            {
                InputActionReference = nameof(PauseGame),
                Key0 = Key.Escape,
                InputControlType0 = InputControlType.Menu,
                InputControlType1 = InputControlType.Options
            },
            new Keybinding
            {
                InputActionReference = nameof(GameSpeedUp),
                Key0 = Key.Period,
                InputControlType0 = InputControlType.RightBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(GameSpeedDown),
                Key0 = Key.Comma,
                InputControlType0 = InputControlType.LeftBumper
            },

            new Keybinding
            {
                InputActionReference = nameof(Back),
                InputControlType0 = InputControlType.Action2
            },
            new Keybinding
            {
                InputActionReference = nameof(Confirm),
                InputControlType0 = InputControlType.Action1
            },
            new Keybinding
            {
                InputActionReference = nameof(MasteryUp),
                InputControlType0 = InputControlType.RightBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(ToggleRelic),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(MasteryDown),
                InputControlType0 = InputControlType.LeftBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(SelectNextSkin),
                InputControlType0 = InputControlType.RightTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(SelectPreviousSkin),
                InputControlType0 = InputControlType.LeftTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(EternalNightmare),
                InputControlType0 = InputControlType.Action4
            },
            new Keybinding
            {
                InputActionReference = nameof(NextMastery),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(Retry),
                InputControlType0 = InputControlType.Action3
            },

            new Keybinding
            {
                InputActionReference = nameof(ShowOverviewPanel),
                InputControlType0 = InputControlType.LeftBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(ShowStatisticsPanel),
                InputControlType0 = InputControlType.RightBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(SelectNextTab),
                InputControlType0 = InputControlType.RightBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(SelectPreviousTab),
                InputControlType0 = InputControlType.LeftBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(ShowRunInfo),
                Key0 = Key.I,
                InputControlType0 = InputControlType.Action4
            },
            new Keybinding
            {
                InputActionReference = nameof(ShowCompendium),
                InputControlType0 = InputControlType.LeftTrigger
            },

            new Keybinding
            {
                InputActionReference = nameof(ReturnToMainMenu),
                InputControlType0 = InputControlType.Action3
            },

            new Keybinding
            {
                InputActionReference = nameof(SelectNextStatisticsTab),
                InputControlType0 = InputControlType.RightTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(SelectPreviousStatisticsTab),
                InputControlType0 = InputControlType.LeftTrigger
            },

            new Keybinding
            {
                InputActionReference = nameof(ViewTalentTree),
                InputControlType0 = InputControlType.LeftStickButton
            },
            new Keybinding
            {
                InputActionReference = nameof(ExitTalentTree),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(ResetData),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(PanTalentTreeUp),
                InputControlType0 = InputControlType.RightStickUp
            },
            new Keybinding
            {
                InputActionReference = nameof(PanTalentTreeDown),
                InputControlType0 = InputControlType.RightStickDown
            },
            new Keybinding
            {
                InputActionReference = nameof(PanTalentTreeLeft),
                InputControlType0 = InputControlType.RightStickLeft
            },
            new Keybinding
            {
                InputActionReference = nameof(PanTalentTreeRight),
                InputControlType0 = InputControlType.RightStickRight
            },
            new Keybinding
            {
                InputActionReference = nameof(NavTalentTreeUp),
                InputControlType0 = InputControlType.LeftStickUp
            },
            new Keybinding
            {
                InputActionReference = nameof(NavTalentTreeDown),
                InputControlType0 = InputControlType.LeftStickDown
            },
            new Keybinding
            {
                InputActionReference = nameof(NavTalentTreeLeft),
                InputControlType0 = InputControlType.LeftStickLeft
            },
            new Keybinding
            {
                InputActionReference = nameof(NavTalentTreeRight),
                InputControlType0 = InputControlType.LeftStickRight
            },
            new Keybinding
            {
                InputActionReference = nameof(ZoomOut),
                Key0 = Key.X,
                InputControlType0 = InputControlType.DPadDown
            },
            new Keybinding
            {
                InputActionReference = nameof(ZoomIn),
                Key0 = Key.Z,
                InputControlType0 = InputControlType.DPadUp
            },
            new Keybinding
            {
                InputActionReference = nameof(RerollTalentShop),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(Craft),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(Donate1),
                InputControlType0 = InputControlType.Action1
            },
            new Keybinding
            {
                InputActionReference = nameof(Donate5),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(BeginWavesMode),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(RemoveAllIngredients),
                InputControlType0 = InputControlType.Action4
            },
            new Keybinding
            {
                InputActionReference = nameof(DropdownLeft),
                InputControlType0 = InputControlType.DPadLeft
            },
            new Keybinding
            {
                InputActionReference = nameof(DropdownRight),
                InputControlType0 = InputControlType.DPadRight
            },
            new Keybinding
            {
                InputActionReference = nameof(ShowNextTalents),
                InputControlType0 = InputControlType.RightTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(ShowPreviousTalents),
                InputControlType0 = InputControlType.LeftTrigger
            },
            new Keybinding
            {
                InputActionReference = nameof(RestartRun),
                Key0 = Key.R
            },
            new Keybinding
            {
                InputActionReference = nameof(AutoFireToggle),
                Key0 = Key.T
            },
            new Keybinding
            {
                InputActionReference = nameof(SelectRandomCharacter),
                InputControlType0 = InputControlType.Action4
            },
            new Keybinding
            {
                InputActionReference = nameof(RandomizeWorldToggle),
                InputControlType0 = InputControlType.Action3
            },
            new Keybinding
            {
                InputActionReference = nameof(ChangeEnvironment),
                InputControlType0 = InputControlType.RightBumper
            },
            new Keybinding
            {
                InputActionReference = nameof(ChangeChromoprism),
                InputControlType0 = InputControlType.LeftBumper
            },
        };
        // Creates and binds every PlayerAction field for the first time, applying any overrides
        // already saved.
        RefreshAllKeybindings();
    }

    private void RefreshAllKeybindings()
    {
        // Walks the defaults rather than the overrides, so only actions with a default entry are
        // refreshed.
        for (int i = 0; i < DefaultKeybindings.Count; i++)
        {
            RefreshKeybindingState(DefaultKeybindings[i].InputActionReference);
        }
    }

    /// <summary>
    /// Returns the saved override for the name if one exists, otherwise the default entry. It
    /// returns null if the name appears in neither.
    /// </summary>
    public Keybinding GetKeybinding(string input_action_reference)
    {
        Keybinding keybinding = SaveManager.GetKeybindingOverrides().FirstOrDefault(k => k.InputActionReference == input_action_reference);
        if (keybinding == null)
        {
            return DefaultKeybindings.FirstOrDefault(k => k.InputActionReference == input_action_reference);
        }
        return keybinding;
    }

    /// <summary>
    /// Changes only the slots given a non-None value, starting from the saved override or from a
    /// copy of the default, then saves and re-binds. Because None means "keep the current value",
    /// this method can replace a slot but cannot empty it.
    /// </summary>
    public void AddKeybindingOverride(string input_action_reference, Key key_0 = Key.None, Key key_1 = Key.None, Mouse mouse_0 = Mouse.None, Mouse mouse_1 = Mouse.None, InputControlType input_control_type_0 = InputControlType.None, InputControlType input_control_type_1 = InputControlType.None)
    {
        Keybinding keybinding = SaveManager.GetKeybindingOverrides().FirstOrDefault(k => k.InputActionReference == input_action_reference);
        // When no override is saved yet, the name must exist in DefaultKeybindings; otherwise
        // original_binding is null and reading its fields throws.
        if (keybinding == null)
        {
            Keybinding original_binding = DefaultKeybindings.FirstOrDefault(k => k.InputActionReference == input_action_reference);
            // A new object is built so that edits land in the override and the default table stays
            // unchanged.
            keybinding = new Keybinding
            {
                InputActionReference = input_action_reference,
                Key0 = original_binding.Key0,
                Key1 = original_binding.Key1,
                Mouse0 = original_binding.Mouse0,
                Mouse1 = original_binding.Mouse1,
                InputControlType0 = original_binding.InputControlType0,
                InputControlType1 = original_binding.InputControlType1
            };
        }

        // Within one slot, a key and a mouse button are mutually exclusive: setting the key clears
        // the mouse button, and the mouse checks below clear the key.
        if (key_0 != Key.None)
        {
            keybinding.Key0 = key_0;
            keybinding.Mouse0 = Mouse.None;
        }

        if (key_1 != Key.None)
        {
            keybinding.Key1 = key_1;
            keybinding.Mouse1 = Mouse.None;
        }

        // These checks run after the key checks, so if both key_0 and mouse_0 are passed, the
        // mouse wins. The result is Key0 = None and Mouse0 = mouse_0.
        if (mouse_0 != Mouse.None)
        {
            keybinding.Key0 = Key.None;
            keybinding.Mouse0 = mouse_0;
        }

        if (mouse_1 != Mouse.None)
        {
            keybinding.Key1 = Key.None;
            keybinding.Mouse1 = mouse_1;
        }

        // Gamepad slots have no such exclusivity and are simply replaced when a non-None value is
        // given.
        if (input_control_type_0 != InputControlType.None)
        {
            keybinding.InputControlType0 = input_control_type_0;
        }

        if (input_control_type_1 != InputControlType.None)
        {
            keybinding.InputControlType1 = input_control_type_1;
        }

        // The merged binding is handed to SaveManager first, because RefreshKeybindingState reads
        // the override back from SaveManager rather than using this object.
        SaveManager.AddKeybindingOverride(keybinding);
        RefreshKeybindingState(keybinding.InputActionReference);
    }

    /// <summary>
    /// Clearing must come before refreshing; refreshing first would re-apply the old overrides.
    /// </summary>
    public void ResetToDefaults()
    {
        SaveManager.ClearAllKeybindingOverrides();
        RefreshAllKeybindings();
    }

    /// <summary>
    /// Rebuilds one action's live bindings from its effective keybinding, where a saved override
    /// wins over the default. The name must match both a public field of this type and an entry in
    /// the defaults or the saved overrides.
    /// </summary>
    public void RefreshKeybindingState(string input_action_reference)
    {
        Keybinding default_keybinding = DefaultKeybindings.FirstOrDefault(k => k.InputActionReference == input_action_reference);
        Keybinding keybinding_override = SaveManager.GetKeybindingOverrides().FirstOrDefault(k => k.InputActionReference == input_action_reference);

        // The override replaces the default entry as a whole, not slot by slot.
        Keybinding special_keybinding = default_keybinding;

        if (keybinding_override != null)
        {
            special_keybinding = keybinding_override;
        }

        // GetField(string) matches public fields by exact, case-sensitive name. GetType() searches
        // the runtime type, so fields declared on a subclass are found too.
        FieldInfo field_info = GetType().GetField(input_action_reference);
        // When no field matches, an error is logged and nothing is bound; the entry is otherwise
        // ignored.
        if (field_info == null)
        {
            Debug.LogError("No field exists for input action reference: " + input_action_reference);
            return;
        }

        PlayerAction player_action = null;
        // An existing PlayerAction is reused and only its bindings change, so references to it
        // held elsewhere stay valid across refreshes.
        if (field_info.GetValue(this) != null)
        {
            player_action = (PlayerAction)field_info.GetValue(this);
        }
        else
        {
            // Passing this as the owner ties the new action to this set under the binding's name.
            player_action = new PlayerAction(special_keybinding.InputActionReference, this);

            if (field_info != null)
            {
                // The new action is stored in the field, so later refreshes and callers get this
                // same instance.
                field_info.SetValue(this, player_action);
            }
        }

        // Clearing first stops bindings from piling up across repeated refreshes.
        player_action.ClearBindings();
        // A mouse button takes precedence over a key in the same slot, so each slot adds at most
        // one keyboard-or-mouse binding. An action ends up with between zero and four bindings in
        // total.
        if (special_keybinding.Mouse0 != Mouse.None)
        {
            player_action.AddDefaultBinding(special_keybinding.Mouse0);
        }
        else if (special_keybinding.Key0 != Key.None)
        {
            player_action.AddDefaultBinding(special_keybinding.Key0);
        }

        if (special_keybinding.Mouse1 != Mouse.None)
        {
            player_action.AddDefaultBinding(special_keybinding.Mouse1);
        }
        else if (special_keybinding.Key1 != Key.None)
        {
            player_action.AddDefaultBinding(special_keybinding.Key1);
        }

        // The two gamepad slots are independent of each other and of the keyboard slots.
        if (special_keybinding.InputControlType0 != InputControlType.None)
        {
            player_action.AddDefaultBinding(special_keybinding.InputControlType0);
        }


        if (special_keybinding.InputControlType1 != InputControlType.None)
        {
            player_action.AddDefaultBinding(special_keybinding.InputControlType1);
        }
    }
}
