/*
 * Base button for compendium entries that shows a name and a current/max progress count. Both
 * texts turn to the completion colour once the count reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CompendiumObjectButtonStub : ButtonStub
{
	public TMPro.TMP_Text ObjectName;
	public TMPro.TMP_Text ObjectProgress;

	[System.NonSerialized] public Button Button;

	private ColourManager colourManager;

	protected override void Awake()
	{
		base.Awake();

		colourManager = Manager.Get<ColourManager>();
		Button = GetComponent<Button>();
	}

	public virtual void SetObjectDetails(string name, int current_progress, int max_progress)
	{
		ObjectName.text = name;

		// Progress beyond the maximum is capped, so 7 of 5 shows "5/5" and counts as complete.
		current_progress = Mathf.Min(current_progress, max_progress);
		ObjectProgress.text = current_progress.ToString() + "/" + max_progress.ToString();

		Color progress_colour = (current_progress == max_progress) ? colourManager.GetCompletionColour() : Color.white;

		ObjectName.color = progress_colour;
		ObjectProgress.color = progress_colour;
	}
}
