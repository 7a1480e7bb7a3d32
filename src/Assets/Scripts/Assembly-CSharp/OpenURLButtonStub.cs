/*
 * Button stub that opens TargetURL through Application.OpenURL as soon as the pointer goes down.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenURLButtonStub : ButtonStub, IPointerDownHandler, IEventSystemHandler
{
	public string TargetURL;

    [DllImport("__Internal", EntryPoint = "openWindow")]
    private static extern void openWindow(string url);

    /// <summary>
    /// This runs on press, before the release; the base OnPointerClick still raises the UI
    /// manager's click event when the click completes.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
	{
        Application.OpenURL(this.TargetURL);
    }
}
