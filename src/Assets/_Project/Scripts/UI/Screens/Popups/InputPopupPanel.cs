/*
 * Text-entry popup. Show fills in the description and default text, registers the confirm and
 * optional cancel callbacks, and passes a callback that selects the input field to the base Show.
 * ConfirmPressed sends non-empty text to the confirm listeners, then clears all listeners and
 * hides.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class InputPopupPanel : PopupPanel
{
	public TMP_InputField InputField;
	
	public InputEvent OnConfirmPressed = new InputEvent();
	public void Show(string description, string default_input, UnityAction<string> on_confirm_pressed, UnityAction on_cancel_pressed = null)
	{
		PopupDescription.text = description;
		InputField.SetTextWithoutNotify(default_input);
		OnConfirmPressed.AddListener(on_confirm_pressed);
		
		if (on_cancel_pressed != null)
			OnCancelPressed.AddListener(on_cancel_pressed);
		
		Show(() => InputField.Select());
	}

	public void ConfirmPressed()
	{
		// Empty input closes the popup without calling the confirm callback.
		if (!string.IsNullOrEmpty(InputField.text))
			OnConfirmPressed.Invoke(InputField.text);
		
		ClearPopupPanel();
		Hide();
	}

	protected override void ClearPopupPanel()
	{
		base.ClearPopupPanel();
		
		InputField.SetTextWithoutNotify("");
		OnConfirmPressed.RemoveAllListeners();
	}
	
	public class InputEvent : UnityEvent<string>
	{
	}
}
