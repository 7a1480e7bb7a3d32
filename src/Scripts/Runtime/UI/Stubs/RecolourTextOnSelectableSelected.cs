/*
 * Tints a TMP text to TargetColour while gamepad input is on and TargetSelectable is the
 * EventSystem's current selection. Otherwise it uses the colour the text had at Awake.
 */
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RecolourTextOnSelectableSelected : MonoBehaviour
{
    public Selectable TargetSelectable;
    public Color TargetColour;

    TMP_Text targetText;

    Color defaultColor;

    private void Awake()
    {
        targetText = GetComponent<TMP_Text>();

        // Captured once, so later colour changes made elsewhere are overwritten by this value.
        defaultColor = targetText.color;
    }

    private void Update()
    {
        // Mouse use always resets to the default colour, even if the selectable is still selected.
        if (!InputManager.GamepadInputEnabled)
        {
            targetText.color = defaultColor;
            return;
        }

        bool is_highlighted = EventSystem.current.currentSelectedGameObject == TargetSelectable.gameObject;

        targetText.color = is_highlighted ? TargetColour : defaultColor;
    }
}
