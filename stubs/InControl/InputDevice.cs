// Stand-in for InControl.InputDevice and InControl.InputManager (InControl): devices are attached only by the host or a test.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace InControl
{
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public InputDeviceClass DeviceClass { get; set; }
        public InputDeviceStyle DeviceStyle { get; set; }
        public InputControl LeftBumper => GetControl(InputControlType.LeftBumper);
        public InputControl RightBumper => GetControl(InputControlType.RightBumper);
        public TwoAxisInputControl LeftStick => Stick(InputControlType.LeftStickUp);
        public TwoAxisInputControl RightStick => Stick(InputControlType.RightStickUp);
        public bool AnyButtonIsPressed => controls.Values.Any(c => c.IsPressed);

        /// <summary>
        /// An unknown control type is created and stored on first request here; InControl returns
        /// InputControl.Null instead.
        /// </summary>
        public InputControl GetControl(InputControlType control_type)
        {
            if (!controls.TryGetValue(control_type, out InputControl control))
                controls[control_type] = control = new InputControl();
            return control;
        }

        private TwoAxisInputControl Stick(InputControlType up) =>
            new TwoAxisInputControl { parts = Enumerable.Range(0, 4).Select(i => GetControl(up + i)).ToArray() };
    }

    public interface IMouseProvider
    {
        bool GetButtonWasPressed(Mouse control);
    }

    public static class InputManager
    {
        private static readonly List<InputDevice> devices = new List<InputDevice>();

        public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();
        /// <summary>
        /// The device attached last counts as active here; InControl picks the device that was used
        /// most recently.
        /// </summary>
        public static InputDevice ActiveDevice => devices.Count > 0 ? devices[devices.Count - 1] : InputDevice.Null;
        public static IMouseProvider MouseProvider { get; } = new UnityMouseProvider();

        public static void AttachDevice(InputDevice device)
        {
            if (!devices.Contains(device)) devices.Add(device);
        }

        public static void DetachDevice(InputDevice device) => devices.Remove(device);

        private class UnityMouseProvider : IMouseProvider
        {
            public bool GetButtonWasPressed(Mouse control) => PlayerAction.MouseValue(control, true) > 0f;
        }
    }
}
