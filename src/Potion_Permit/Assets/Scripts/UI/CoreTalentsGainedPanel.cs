/*
 * Shows the two choice talents of one class trait block in two tooltips. On Confirm or the OK
 * button it hides itself and raises OnCoreTalentsGainedDismissed for listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UIModule;
using UnityEngine.Events;

public class CoreTalentsGainedPanel : Panel
{
	public UnityEvent OnCoreTalentsGainedDismissed = new UnityEvent();
	public TalentTooltipPanel CoreTalentATooltip;
	public TalentTooltipPanel CoreTalentBTooltip;

	RunManager runManager;

	protected override void Awake()
	{
		base.Awake();
		runManager = Manager.Get<RunManager>();
	}

	protected override void Update()
	{
		base.Update();

		if (Hidden)
        {
			return;
        }

		if (InputManager.TalentedActionSet.Confirm.WasPressed)
		{
			OnOkPressed();
		}
	}

	public void ShowCoreTalentsGained(int block_index)
    {
		// block_index must be a valid index into ClassTraitBlocks, and that block's choice list
		// needs at least two talents; only the first two are shown.
		TraitBlock trait_block = runManager.CharacterClass.ClassTraitBlocks[block_index];
		List<Talent> choice = trait_block.GetChoiceTalents;

		CoreTalentATooltip.CurrentlyHoveredTalent = choice[0];
		CoreTalentBTooltip.CurrentlyHoveredTalent = choice[1];

		Show();
    }

	public void OnOkPressed()
    {
		Hide();
		OnCoreTalentsGainedDismissed.Invoke();
    }

}
