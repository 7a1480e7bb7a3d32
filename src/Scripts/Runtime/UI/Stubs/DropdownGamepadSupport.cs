/*
 * Lets a gamepad drive a TMP dropdown without opening it. While gamepad input is on, any expanded
 * list is closed at once and the dropdown stays selected, and DropdownLeft/DropdownRight step its
 * value with wraparound.
 */
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropdownGamepadSupport : MonoBehaviour
{
    private TMP_Dropdown targetDropdown;

    private void Awake()
    {
        targetDropdown = GetComponent<TMP_Dropdown>();
    }

    private void Update()
    {
        if (!InputManager.GamepadInputEnabled)
        {
            return;
        }

        // Closing and reselecting keeps focus on the dropdown itself, so the step input below
        // still applies.
        if (targetDropdown.IsExpanded)
        {
            targetDropdown.Hide();
            EventSystem.current.SetSelectedGameObject(targetDropdown.gameObject);
        }

        // Steps only while this dropdown is the EventSystem's selection.
        if (EventSystem.current.currentSelectedGameObject != targetDropdown.gameObject)
        {
            return;
        }

        if (InputManager.TalentedActionSet.DropdownLeft.WasPressed)
        {
            IncrementDropdown(-1);
        }
        if (InputManager.TalentedActionSet.DropdownRight.WasPressed)
        {
            IncrementDropdown(1);
        }
    }

    private void IncrementDropdown(int increment)
    {
        int optionsCount = targetDropdown.options.Count;

        int nextIndex = targetDropdown.value + increment;

        // Wraps both ends: with 3 options, -1 from index 0 gives 2, and +1 from 2 gives 0.
        if (nextIndex < 0)
        {
            nextIndex = optionsCount - 1;
        }
        if (nextIndex >= optionsCount)
        {
            nextIndex = 0;
        }

        targetDropdown.value = nextIndex;
    }
}
