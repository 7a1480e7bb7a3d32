/*
 * Drives one row of the keybinding settings list, showing an input action's localised name and its
 * two bindings as bracketed key or mouse labels, or as gamepad icons. SetKeybinding stores the
 * action reference and calls RefreshBinding, which reads the current binding from the action set
 * and rebuilds the row. Pressing a slot button opens the binding popup with a key callback and a
 * mouse callback. Whichever one fires writes an override for that action and refreshes the row. In
 * gamepad mode the row is read-only.
 */
using System.Collections.Generic;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KeybindingStub : Stub
{
    public TMP_Text InputActionName;
    public Button RebindingButton0;
    public TMP_Text Keybinding0Name;
    public GamepadIconStub Keybinding0IconStub;
    public Button RebindingButton1;
    public TMP_Text Keybinding1Name;
    public GamepadIconStub Keybinding1IconStub;

    private string inputActionReference;
    private Keybinding currentKeybinding;
    
    /// <summary>
    /// Uppercase letters at which GetKeyDisplayName splits an enum name into words.
    /// </summary>
    private static List<char> capital_letters = new()
    {
        'A',
        'B',
        'C',
        'D',
        'E',
        'F',
        'G',
        'H',
        'I',
        'J',
        'K',
        'L',
        'M',
        'N',
        'O',
        'P',
        'Q',
        'R',
        'S',
        'T',
        'U',
        'V',
        'W',
        'X',
        'Y',
        'Z',
    };
    
    private const string REBINDING_PROMPT_DESCRIPTION = "Select a new key binding for ";
    
    public void SetKeybinding(string input_action_reference)
    {
        inputActionReference = input_action_reference;
        RefreshBinding();
    }

    private string GetLocalisedInputActionName(string input_action_reference)
    {
        // Spaces are removed before "(Hold)", so an action named "Move Left (Hold)" becomes the
        // key "Settings-Input-MoveLeft".
        string localisationKeyName = input_action_reference.Replace(" ", "").Replace("(Hold)", "");
        
        string localisationKey = "Settings-Input-" + localisationKeyName;
        
        // The localisation manager is looked up on first use and reused on later refreshes.
        if (localizationManager == null)
        {
            localizationManager = Manager.Get<LocalizationManager>();   
        }
        
        return localizationManager.GetLocalizedValue(localisationKey);
    }
    
    private void RefreshBinding()
    {
        currentKeybinding = InputManager.TalentedActionSet.GetKeybinding(inputActionReference);
        
        // The action reference is mapped to its display name, and that name is turned into a
        // localisation key.
        InputActionName.text = GetLocalisedInputActionName(KeybindingUtility.InputActionNamesByInputActionReference[currentKeybinding.InputActionReference]);

        if (InputManager.GamepadInputEnabled)
        {
            RebindingButton0.interactable = false;
            RebindingButton1.interactable = false;
            Keybinding0Name.gameObject.SetActive(false);
            Keybinding1Name.gameObject.SetActive(false);

            // A slot with no gamepad control gets its icon force-disabled; only slots that have a
            // control receive a control type below.
            Keybinding0IconStub.ForceDisabled = currentKeybinding.InputControlType0 == InputControlType.None;
            Keybinding1IconStub.ForceDisabled = currentKeybinding.InputControlType1 == InputControlType.None;

            bool any_binding = false;

            if (currentKeybinding.InputControlType0 != InputControlType.None)
            {
                Keybinding0IconStub.SetInputControlType(currentKeybinding.InputControlType0);
                any_binding = true;
            }
            
            if (currentKeybinding.InputControlType1 != InputControlType.None)
            {
                Keybinding1IconStub.SetInputControlType(currentKeybinding.InputControlType1);
                any_binding = true;
            }

            // When neither slot has a gamepad control, the whole row is deactivated in gamepad
            // mode.
            if (!any_binding)
            {
                gameObject.SetActive(false);
            }
            
            return;
        }
        
        RebindingButton0.interactable = true;
        RebindingButton1.interactable = true;
            
        // A label is shown when its slot has a key or a mouse button. If both are set, the mouse
        // button is the one written in the text below.
        Keybinding0Name.gameObject.SetActive(currentKeybinding.Key0 != Key.None || currentKeybinding.Mouse0 != Mouse.None);
        Keybinding1Name.gameObject.SetActive(currentKeybinding.Key1 != Key.None || currentKeybinding.Mouse1 != Mouse.None);

        if (currentKeybinding.Mouse0 != Mouse.None)
        {
            Keybinding0Name.text = "[" + KeybindingUtility.MouseNameOverridesByKey[currentKeybinding.Mouse0] + "]";
        }
        else
        {
            Keybinding0Name.text = "[" + GetKeyDisplayName(currentKeybinding.Key0) + "]";
        }

        if (currentKeybinding.Mouse1 != Mouse.None)
        {
            Keybinding1Name.text = "[" + KeybindingUtility.MouseNameOverridesByKey[currentKeybinding.Mouse1] + "]";
        }
        else
        {
            Keybinding1Name.text = "[" + GetKeyDisplayName(currentKeybinding.Key1) + "]";
        }
    }

    private string GetKeyDisplayName(Key key)
    {
        // Keys with an explicit display name skip the word splitting.
        if (KeybindingUtility.KeyNameOverridesByKey.ContainsKey(key))
        {
            return KeybindingUtility.KeyNameOverridesByKey[key];
        }

        string key_string = key.ToString();
        
        List<int> special_indices = new List<int>();
        
        for (int i = 0; i < key_string.Length; i++)
        {
            // Index 0 is skipped so the result never starts with a space.
            if (i == 0)
            {
                continue;
            }

            if (capital_letters.Contains(key_string[i]))
            {
                special_indices.Add(i);
            }
        }

        // Inserting from the last index backwards keeps the earlier recorded indices valid. For
        // example, LeftShift records index 4 and becomes "Left Shift". Digits and lowercase
        // letters never cause a split.
        for (int i = special_indices.Count - 1; i >= 0; i--)
        {
            key_string = key_string.Insert(special_indices[i], " ");
        }
        
        return key_string;
    }

    public void OnKeybinding0Pressed()
    {
        if (InputManager.GamepadInputEnabled)
        {
            return;
        }
        
        // The prompt uses the action's unlocalised display name from the lookup table.
        string prompt_description = REBINDING_PROMPT_DESCRIPTION + "[" + KeybindingUtility.InputActionNamesByInputActionReference[currentKeybinding.InputActionReference] + "]";
        
        // Both callbacks name OnKeybinding0Selected; overload resolution picks the Key overload or
        // the Mouse overload for each callback parameter of Show.
        Manager.Get<UIManager>().GetPanel<BindingPopupPanel>().Show(prompt_description, OnKeybinding0Selected, OnKeybinding0Selected);
    }

    private void OnKeybinding0Selected(Key key)
    {
        // The override holds only the new key in slot 0. The second key, both mouse slots and both
        // gamepad slots are passed as None.
        InputManager.TalentedActionSet.AddKeybindingOverride(currentKeybinding.InputActionReference, key, Key.None, Mouse.None, Mouse.None, InputControlType.None, InputControlType.None);
        RefreshBinding();
    }

    private void OnKeybinding0Selected(Mouse mouse)
    {
        // The chosen mouse button fills mouse slot 0, and every other slot, including both keys,
        // is passed as None.
        InputManager.TalentedActionSet.AddKeybindingOverride(currentKeybinding.InputActionReference, Key.None, Key.None, mouse, Mouse.None, InputControlType.None, InputControlType.None);
        RefreshBinding();
    }

    public void OnKeybinding1Pressed()
    {
        if (InputManager.GamepadInputEnabled)
        {
            return;
        }
        
        string prompt_description = REBINDING_PROMPT_DESCRIPTION + "[" +  KeybindingUtility.InputActionNamesByInputActionReference[currentKeybinding.InputActionReference]  + "]";
        
        // Same flow as slot 0, but the chosen input is written to the second slot.
        Manager.Get<UIManager>().GetPanel<BindingPopupPanel>().Show(prompt_description, OnKeybinding1Selected, OnKeybinding1Selected);
    }

    private void OnKeybinding1Selected(Key key)
    {
        // Only the second key is set; the first key, both mouse slots and both gamepad slots are
        // None.
        InputManager.TalentedActionSet.AddKeybindingOverride(currentKeybinding.InputActionReference, Key.None, key, Mouse.None, Mouse.None, InputControlType.None, InputControlType.None);
        RefreshBinding();
    }

    private void OnKeybinding1Selected(Mouse mouse)
    {
        // Only the second mouse slot is set; every other slot is None.
        InputManager.TalentedActionSet.AddKeybindingOverride(currentKeybinding.InputActionReference, Key.None, Key.None, Mouse.None, mouse, InputControlType.None, InputControlType.None);
        RefreshBinding();
    }
}
