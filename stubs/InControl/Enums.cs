// Stand-in for the InControl enums Key, Mouse, InputControlType, InputDeviceClass and InputDeviceStyle (InControl).
namespace InControl
{
    /// <summary>
    /// Holds only a subset of InControl's keys; the library's Key enum also has modifier, function
    /// and other keys.
    /// </summary>
    public enum Key
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
        Pad0, Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9,
        PadDivide, PadMultiply, PadMinus, PadPlus, PadEnter, PadPeriod,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Escape, Space, LeftShift, RightShift, Comma, Period, Semicolon, Quote
    }

    public enum Mouse { None, LeftButton, RightButton, MiddleButton, Button4, Button5, Button6, Button7, WheelUp, WheelDown, WheelLeft, WheelRight }

    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4, Menu, Options
    }

    public enum InputDeviceClass { Unknown, Controller }

    public enum InputDeviceStyle { Unknown, PlayStation3, PlayStation4, PlayStation5 }
}
