/*
 * Decides each frame whether the player's latest input came from a gamepad or from keyboard and
 * mouse, hiding the cursor and raising an event only when that answer flips. Gamepad activity wins
 * over keyboard and mouse in the same frame, and a frame with no input keeps the previous answer.
 */
using UnityEngine;
using InControl;
using UnityEngine.Events;

public class InputModeManager : PersistentManager
{
    public UnityEvent OnMostRecentInputIsFromGamepadStateChanged = new UnityEvent();

    public bool MostRecentInputIsFromGamepad = false;

    private Vector3 previousMousePosition;
    /// <summary>
    /// Close to the smallest positive float, so any nonzero mouse or scroll movement counts.
    /// </summary>
    private const float MINIMUM_MOUSE_MOVE = 1e-45f;
    protected override void Update()
    {
        base.Update();

        bool previous_input = MostRecentInputIsFromGamepad;

        RefreshInputFromGamepadState();

        if (previous_input != MostRecentInputIsFromGamepad)
        {
            Cursor.visible = !MostRecentInputIsFromGamepad;
            OnMostRecentInputIsFromGamepadStateChanged.Invoke();
        }
    }

    private void RefreshInputFromGamepadState()
    {
        InputDevice activeDevice = InControl.InputManager.ActiveDevice;
        bool mouse_moved = false;

        // The stored mouse position is updated before the device check so it stays current even
        // when no controller is active.
        if (Vector3.SqrMagnitude(Input.mousePosition - previousMousePosition) > MINIMUM_MOUSE_MOVE)
        {
            previousMousePosition = Input.mousePosition;
            mouse_moved = true;
        }

        // Without an active controller the answer is always keyboard and mouse, whatever else
        // happened this frame.
        if (activeDevice == null || activeDevice.DeviceClass != InputDeviceClass.Controller)
        {
            MostRecentInputIsFromGamepad = false;
            return;
        }

        if (activeDevice.AnyButtonIsPressed || 
            activeDevice.LeftStick.HasChanged || 
            activeDevice.RightStick.HasChanged ||
            activeDevice.LeftBumper.IsPressed ||
            activeDevice.RightBumper.IsPressed)
        {
            MostRecentInputIsFromGamepad = true;
            return;
        }

        if(AnyRelevantKeyPressed() || 
            Input.mouseScrollDelta.sqrMagnitude > MINIMUM_MOUSE_MOVE ||
            Input.GetMouseButton(0) || 
            Input.GetMouseButton(1) ||
            mouse_moved)
            MostRecentInputIsFromGamepad = false;
    }

    private bool AnyRelevantKeyPressed()
    {
        // Scans every key code numbered below KeyCode.Menu, which leaves out Menu itself and every
        // code after it.
        for(int i = 0; i < (int)KeyCode.Menu; i++)
        {
            if (Input.GetKey((KeyCode)i))
                return true;
        }

        return false;
    }
}
