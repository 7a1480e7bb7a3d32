// Stand-in for InControl.PlayerActionSet and PlayerAction (InControl): an action bound to keys, mouse buttons and
// device controls, read from the UnityEngine.Input stand-in and the attached devices.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet { }

    public class PlayerAction : OneAxisInputControl
    {
        private readonly List<Key[]> keyBindings = new List<Key[]>();
        private readonly List<Mouse> mouseBindings = new List<Mouse>();
        private readonly List<InputControlType> controlBindings = new List<InputControlType>();
        private static readonly Dictionary<Key, KeyCode> keyCodes = new Dictionary<Key, KeyCode>();

        /// <summary>
        /// The name and owner are ignored here; in InControl the constructor stores the name and
        /// adds the action to the owning set.
        /// </summary>
        public PlayerAction(string name, PlayerActionSet owner) { }

        public override float Value => Math.Max(IsPressed ? 1f : 0f, Controls().Select(c => c.Value).DefaultIfEmpty(0f).Max());
        public override bool IsPressed => keyBindings.Any(keys => keys.All(KeyHeld))
            || mouseBindings.Any(m => MouseValue(m, false) > 0f) || Controls().Any(c => c.IsPressed);
        public override bool WasPressed => !HeldBefore() && (keyBindings.Any(keys => keys.All(KeyHeld) && keys.Any(k => Input.GetKeyDown(KeyCodeOf(k))))
            || mouseBindings.Any(m => MouseValue(m, true) > 0f) || Controls().Any(c => c.WasPressed));

        public void AddDefaultBinding(params Key[] keys) => keyBindings.Add(keys);
        public void AddDefaultBinding(Mouse control) => mouseBindings.Add(control);
        public void AddDefaultBinding(InputControlType control) => controlBindings.Add(control);

        public void ClearBindings()
        {
            keyBindings.Clear();
            mouseBindings.Clear();
            controlBindings.Clear();
        }

        private IEnumerable<InputControl> Controls() => InputManager.Devices.SelectMany(d => controlBindings.Select(d.GetControl));

        private bool HeldBefore() => keyBindings.Any(keys => keys.All(k => Input.GetKey(KeyCodeOf(k)) && !Input.GetKeyDown(KeyCodeOf(k))))
            || mouseBindings.Any(m => MouseValue(m, false) > 0f && MouseValue(m, true) <= 0f) || Controls().Any(c => c.IsPressed && !c.WasPressed);

        // A key counts as held in the frame it went down, even when the host let it go before that frame ran.
        internal static bool KeyHeld(Key key) => Input.GetKey(KeyCodeOf(key)) || Input.GetKeyDown(KeyCodeOf(key));

        internal static KeyCode KeyCodeOf(Key key)
        {
            if (keyCodes.TryGetValue(key, out KeyCode code)) return code;
            string name = key.ToString();
            if (name.Length == 4 && name.StartsWith("Key")) name = "Alpha" + name[3];
            else if (name.StartsWith("Pad")) name = "Keypad" + name.Substring(3);
            return keyCodes[key] = Enum.TryParse(name, out code) ? code : KeyCode.None;
        }

        internal static float MouseValue(Mouse control, bool this_frame)
        {
            switch (control)
            {
                case Mouse.None: return 0f;
                case Mouse.WheelUp: return Input.mouseScrollDelta.y > 0f ? 1f : 0f;
                case Mouse.WheelDown: return Input.mouseScrollDelta.y < 0f ? 1f : 0f;
                case Mouse.WheelLeft: return Input.mouseScrollDelta.x < 0f ? 1f : 0f;
                case Mouse.WheelRight: return Input.mouseScrollDelta.x > 0f ? 1f : 0f;
            }
            int button = control - Mouse.LeftButton;
            return Input.GetMouseButtonDown(button) || !this_frame && Input.GetMouseButton(button) ? 1f : 0f;
        }
    }

    public struct KeyCombo
    {
        private List<Key> includes;

        public int IncludeCount => includes?.Count ?? 0;

        public Key GetInclude(int index) => includes[index];

        /// <summary>
        /// modifiersAsKeys is ignored and every held key lands in includes here; in InControl it
        /// decides whether modifier keys count as keys of their own.
        /// </summary>
        public static KeyCombo Detect(bool modifiersAsKeys) => new KeyCombo
        {
            includes = ((Key[])Enum.GetValues(typeof(Key))).Where(k => k != Key.None && PlayerAction.KeyHeld(k)).ToList()
        };
    }
}
