/*
 * Base for popups. Escape or CancelPressed invokes the cancel listeners, removes them through
 * ClearPopupPanel, then hides the panel, so callbacks registered for one popup do not carry over
 * to the next.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public abstract class PopupPanel : Panel
{
	public TMP_Text PopupDescription;
	
	protected UnityEvent OnCancelPressed = new UnityEvent();

	public void CancelPressed()
	{
		OnCancelPressed.Invoke();
		ClearPopupPanel();
		Hide();
	}

	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape))
			CancelPressed();
	}

	protected virtual void ClearPopupPanel()
	{
		OnCancelPressed.RemoveAllListeners();
	}
}
