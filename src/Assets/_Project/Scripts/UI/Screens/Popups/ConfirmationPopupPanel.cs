/*
 * Shows a description with caller-supplied confirm and optional cancel callbacks. Once the panel
 * accepts input, Return or the Confirm action confirms and the Back action cancels. Confirming
 * invokes the listeners, clears them and hides the panel.
 */
using InControl;
using UnityEngine;
using UnityEngine.Events;

public class ConfirmationPopupPanel : PopupPanel
{
	protected UnityEvent OnConfirmPressed = new UnityEvent();
	
	public void Show(string description, UnityAction on_confirm_pressed, UnityAction on_cancel_pressed = null)
	{
		PopupDescription.text = description;
		OnConfirmPressed.AddListener(on_confirm_pressed);

		if (on_cancel_pressed != null)
			OnCancelPressed.AddListener(on_cancel_pressed);

		Show();
	}

	protected override void Update()
	{
		base.Update();

		if (!CanAcceptInput)
			return;
		
		if (Input.GetKeyDown(KeyCode.Return))
			ConfirmPressed();
		
		if (InputManager.TalentedActionSet.Back.WasPressed)
			CancelPressed();
		
		if (InputManager.TalentedActionSet.Confirm.WasPressed)
			ConfirmPressed();
	}

	public void ConfirmPressed()
	{
		OnConfirmPressed.Invoke();
		// Clearing after invoking removes this Show's confirm callback, so the next Show does not
		// run it a second time beside its own.
		ClearPopupPanel();
		Hide();
	}

	protected override void ClearPopupPanel()
	{
		base.ClearPopupPanel();
		
		OnConfirmPressed.RemoveAllListeners();
	}
}
