/*
 * Lists key bindings one BindingCategory at a time on a fixed pool of KeybindingStub rows.
 * Categories cycle with wrap-around through the next and previous actions or buttons. The list is
 * redrawn whenever the category changes, bindings are reset, or gamepad state changes.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class RebindingPanel : Panel
{
    public override bool ShownByDefault => true;

    protected override void Awake()
    {
        base.Awake();

        currentCategory = BindingCategory.Combat;
        RefreshCurrentCategory();
    }

	protected override void Update()
	{
		base.Update();

		if(!isActiveAndEnabled || Hidden)
		{
			return;
		}

		if(InputManager.TalentedActionSet.SelectNextStatisticsTab.WasPressed)
		{
			OnNextCategoryPressed();
		}
		if(InputManager.TalentedActionSet.SelectPreviousStatisticsTab.WasPressed)
		{
			OnPreviousCategoryPressed();
		}
	}

    public void ResetAllBindingsPressed()
    {
		string message = Manager.Get<LocalizationManager>().GetLocalizedValue("General-ResetKeybindings");
		Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>().Show(message, OnConfirmResetPressed, null);
    }

    void OnConfirmResetPressed()
    {
		InputManager.TalentedActionSet.ResetToDefaults();
		RefreshCurrentCategory();
    }

    protected override void OnMostRecentInputIsFromGamepadStateChanged()
    {
        base.OnMostRecentInputIsFromGamepadStateChanged();
        RefreshCurrentCategory();
    }

    public void RefreshCurrentCategory()
    {
        // Resetting is only offered while gamepad input is not enabled.
        ResetToDefaultsButton.gameObject.SetActive(!InputManager.GamepadInputEnabled);

        List<string> keybindingsToDisplay = KeybindingUtility.InputActionsReferencesByBindingCategory[currentCategory];
        CategoryName.text = localizationManager.GetLocalizedValue("Settings-Input-" + currentCategory.ToString());
        
        // Extra stubs are hidden. With 8 stubs and 5 bindings, stubs 0 to 4 are filled and 5 to 7
        // are hidden; bindings beyond the stub count are not shown.
        for(int i = 0; i < KeybindingStubs.Count; i++)
        {
            KeybindingStub keybindingStub = KeybindingStubs[i];

            if(i >= keybindingsToDisplay.Count)
            {
                keybindingStub.gameObject.SetActive(false);
                continue;
            }

            keybindingStub.gameObject.SetActive(true);
            string actionReferenceString = keybindingsToDisplay[i];

            keybindingStub.SetKeybinding(actionReferenceString);
        }
    }

    public List<KeybindingStub> KeybindingStubs = new List<KeybindingStub>();
    public TMPro.TMP_Text CategoryName;
    public Button ResetToDefaultsButton;
    BindingCategory currentCategory;

    public void OnNextCategoryPressed()
    {
        currentCategory++;

        // Length marks the end of the enum, so moving past the last category wraps to Combat.
        if(currentCategory == BindingCategory.Length)
        {
            currentCategory = BindingCategory.Combat;
        }
        RefreshCurrentCategory();
    }

    public void OnPreviousCategoryPressed()
    {
        if(currentCategory == BindingCategory.Combat)
        {
            // Setting Length and then decrementing moves from Combat to the member just before
            // Length.
            currentCategory = BindingCategory.Length;
        }
        currentCategory--;
        RefreshCurrentCategory();
    }
}
