/*
 * Manages the row of ability slots and drag-to-swap between them. Awake wires each AbilityStub's
 * hover and drag events to this panel. The hovered slot index and the dragged ability are tracked
 * in two fields, and a drag that ends while a slot is hovered swaps the ability into that slot on
 * the character sheet. SlowUpdate hides the panel once the run is over and re-syncs every stub
 * with the sheet.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAbilityPanel : Panel
{
	private RunManager runManager;
	private LevelManager levelManager;

	public List<AbilityStub> AbilityStubs = new List<AbilityStub>();
	
	public AbilityTooltipPanel AbilityTooltipPanel;

	private Ability currentlyDraggingAbility;
	/// <summary>
	/// A value of -1 means no slot is hovered. Only the first hovered slot is kept, until that same
	/// slot reports a dehover.
	/// </summary>
	private int currentlyHoveredSlotIndex = -1;

	public override bool ShowGamepadIcons => base.ShowGamepadIcons && !levelManager.Paused && levelManager.NightInProgress;

	protected override void Awake()
	{
		base.Awake();
		
		runManager = Manager.Get<RunManager>();
		levelManager = Manager.Get<LevelManager>();
		
		foreach (var stub in AbilityStubs)
		{
			stub.OnSlotHovered.AddListener(OnAbilityHovered);
			stub.OnSlotDehovered.AddListener(OnAbilityDehovered);
			stub.OnAbilityDragStarted.AddListener(OnAbilityDragStarted);
			stub.OnAbilityDragEnded.AddListener(OnAbilityDragEnded);
		}
	}

	public void OnAbilityHovered(int slot_index)
	{
		if (currentlyHoveredSlotIndex >= 0)
			return;

		currentlyHoveredSlotIndex = slot_index;
		AbilityTooltipPanel.SetAbility(runManager.CharacterSheet.GetAbilityForSlotIndex(slot_index), false);
	}

	public void OnAbilityDehovered(int slot_index)
	{
		if (currentlyHoveredSlotIndex != slot_index)
			return;

		currentlyHoveredSlotIndex = -1;
		AbilityTooltipPanel.SetAbility(null, false);
	}

	protected override void SlowUpdate()
	{
		base.SlowUpdate();

		if (levelManager.CurrentLevelPhase != LevelPhase.RunOver) Show();
		else Hide();
		
		RefreshAbilitySlots();
	}

	private void RefreshAbilitySlots()
	{
		for (var i = 0; i < AbilityStubs.Count; ++i)
		{
			var stub = AbilityStubs[i];
			
			// Stubs at or past the sheet's MaximumAbilityCount are hidden. For example, with 6
			// stubs and a maximum of 4, indices 4 and 5 are deactivated.
			if (i >= runManager.CharacterSheet.MaximumAbilityCount)
			{
				stub.gameObject.SetActive(false);
				continue;
			}
			
			stub.gameObject.SetActive(true);
			stub.Refresh(runManager.CharacterSheet.GetAbilityForSlotIndex(i), i);
		}
	}

	protected void OnAbilityDragStarted(Ability ability)
	{
		if (currentlyDraggingAbility != null)
			return;

		currentlyDraggingAbility = ability;
	}

	protected void OnAbilityDragEnded(Ability ability)
	{
		// Only the ability that started the drag can end it. A drag that ends with no slot hovered
		// just clears the state.
		if (currentlyDraggingAbility != ability)
			return;

		if (currentlyHoveredSlotIndex >= 0)
		{
			runManager.CharacterSheet.SwapAbilityToSlot(ability, currentlyHoveredSlotIndex);
			RefreshAbilitySlots();
		}
		
		currentlyDraggingAbility = null;
	}
}
