/*
 * Waits for the next valid mouse button or key press after Show, hands it to the matching
 * callback, then closes. Update checks the listed mouse buttons before keys and stops once one is
 * taken, so a mouse press wins over a key in the same frame.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine.Events;

public class BindingPopupPanel : PopupPanel
{
    private UnityAction<Key> OnKeyPressed;
    private UnityAction<Mouse> OnMousePressed;

    private List<Mouse> validMouseButtons = new List<Mouse>
    {
        Mouse.LeftButton,
        Mouse.RightButton,
        Mouse.MiddleButton,
        
        Mouse.WheelUp,
        Mouse.WheelDown,
        Mouse.WheelLeft,
        Mouse.WheelRight
    };
    
    public void Show(string description, UnityAction<Key> on_key_pressed, UnityAction<Mouse> on_mouse_pressed)
    {
        PopupDescription.text = description;
        OnKeyPressed = on_key_pressed;
        OnMousePressed = on_mouse_pressed;
        
        Show();
    }
    
    protected override void Update()
    {
        base.Update();
        
        if (Hidden)
            return;

        TryDetectMousePress();
        
        // TryDetectMousePress hides the popup on a match, so this check stops a key from also
        // being reported.
        if (Hidden)
            return;
        
        TryDetectKeyPress();
    }

    private void TryDetectMousePress()
    {
        for (var i = 0; i < validMouseButtons.Count; ++i)
        {
            var mouse = validMouseButtons[i];

            if (InControl.InputManager.MouseProvider.GetButtonWasPressed(mouse))
            {
                OnMousePressed(mouse);
                Hide();
                return;
            }
        }
    }

    private void TryDetectKeyPress()
    {
        var keyCombo = KeyCombo.Detect(true);

        if (keyCombo.IncludeCount <= 0)
            return;
        
        var detectedKey = keyCombo.GetInclude(0);
        
        Hide();

        // Escape closes the popup without calling OnKeyPressed, which leaves the binding
        // unchanged.
        if (detectedKey == Key.Escape)
            return;
        
        OnKeyPressed?.Invoke(detectedKey);
    }
}
