/*
 * Message popup. The optional OK callback is added to OnCancelPressed, so it runs through
 * CancelPressed, including when Escape is pressed.
 */
using UnityEngine.Events;

public class NotificationPopupPanel : PopupPanel
{
	public void Show(string description, UnityAction on_ok_pressed = null)
	{
		PopupDescription.text = description;
		
		if (on_ok_pressed != null)
			OnCancelPressed.AddListener(on_ok_pressed);

		Show();
	}
}
