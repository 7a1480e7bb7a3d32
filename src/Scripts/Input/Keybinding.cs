using System;
using InControl;

/// <summary>
/// The keys, mouse buttons and controller inputs bound to one input action of the TalentedActionSet, by field name
/// </summary>
[Serializable]
public class Keybinding
{
    public string InputActionReference;
    public Key Key0 = Key.None;
    public Key Key1 = Key.None;
    public Mouse Mouse0 = Mouse.None;
    public Mouse Mouse1 = Mouse.None;
    public InputControlType InputControlType0 = InputControlType.None;
    public InputControlType InputControlType1 = InputControlType.None;
}
