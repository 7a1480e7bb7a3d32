/*
 * Shop screen that fills a fixed list of slot stubs from the run manager's current shop contents,
 * with buy, lock and reroll controls. OnShopEntered opens it. Show, ShowFast, each purchase, lock
 * toggle and reroll, and every SlowUpdate while visible call RefreshPanel, which redraws the slots
 * and rewires horizontal gamepad navigation between them. Update handles the reroll and back
 * actions, and shows tooltips when the event-system selection changes. Exiting hides the panel,
 * invokes OnShopExit and then asks for a new shop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TalentShopPanel : Panel
{
	public List<TalentShopStub> TalentShopStubs = new List<TalentShopStub>();

	public bool ShouldShowFast;

	public TMP_Text RerollCostText;

	public Button RerollButton;

	public TalentTooltipPanel TalentTooltipPanel;

	public AbilityTooltipPanel AbilityTooltipPanel;

	private RunManager runManager;

	private TalentShopContents shopContents;

	/// <summary>
	/// Last selected object seen by Update; a change refreshes the tooltip, and Hide uses it to
	/// clear the tooltip of the selected slot.
	/// </summary>
	private GameObject previouslySelectedObject;

	protected override void Awake()
	{
		base.Awake();
		runManager = Manager.Get<RunManager>();
		runManager.OnShopEntered.AddListener(OnShopEntered);
		for (int i = 0; i < TalentShopStubs.Count; i++)
		{
			TalentShopStubs[i].OnBuyPressed.AddListener(OnBuyTalentPressed);
			TalentShopStubs[i].OnToggleLockPressed.AddListener(OnToggleLockPressed);
			TalentShopStubs[i].TalentStub.OnTalentHovered.AddListener(OnTalentHovered);
			TalentShopStubs[i].TalentStub.OnTalentDehovered.AddListener(OnTalentDehovered);
		}
	}

	protected override void Update()
	{
		base.Update();
		if (!CanAcceptInput)
		{
			return;
		}
		// Reroll input is ignored when the character sheet disables rerolls, the same condition
		// that hides RerollButton.
		if (InputManager.TalentedActionSet.RerollTalentShop.WasPressed && !runManager.CharacterSheet.ShopRerollDisabled)
		{
			OnRerollPressed();
		}
		if (InputManager.TalentedActionSet.Back.WasPressed)
		{
			OnExitPressed();
		}
		// Only a change in selection triggers a tooltip refresh; losing the selection updates the
		// record but leaves the current tooltip.
		if (EventSystem.current.currentSelectedGameObject != previouslySelectedObject)
		{
			previouslySelectedObject = EventSystem.current.currentSelectedGameObject;
			if (previouslySelectedObject != null)
			{
				RefreshFocussedShopTalent();
			}
		}
	}

	/// <summary>
	/// Periodic refresh passes false so it redraws without taking the gamepad selection.
	/// </summary>
	protected override void SlowUpdate()
	{
		base.SlowUpdate();
		if (!Hidden)
		{
			RefreshPanel(false);
		}
	}

	/// <summary>
	/// Shows the tooltip for the slot whose buy or lock button is selected; other selections leave
	/// the tooltip unchanged.
	/// </summary>
	private void RefreshFocussedShopTalent()
	{
		for (int i = 0; i < TalentShopStubs.Count; i++)
		{
			TalentShopStub talentShopStub = TalentShopStubs[i];
			if (talentShopStub.BuyButton.gameObject == previouslySelectedObject || talentShopStub.LockButton.gameObject == previouslySelectedObject)
			{
				OnTalentHovered(talentShopStub.TalentStub.TargetTalent);
			}
		}
	}

	private void OnShopEntered()
	{
		if (ShouldShowFast)
		{
			ShowFast(force: false);
		}
		else
		{
			Show();
		}
	}

	public override void Show()
	{
		base.Show();
		RefreshPanel();
	}

	public override void ShowFast(bool force = false)
	{
		base.ShowFast(force);
		RefreshPanel();
	}

	public override void Hide()
	{
		base.Hide();
		for (int i = 0; i < TalentShopStubs.Count; i++)
		{
			TalentShopStub talentShopStub = TalentShopStubs[i];
			if (talentShopStub.BuyButton.gameObject == previouslySelectedObject || talentShopStub.LockButton.gameObject == previouslySelectedObject)
			{
				OnTalentDehovered(talentShopStub.TalentStub.TargetTalent);
			}
		}
	}

	/// <summary>
	/// Ability-gain talents use the ability tooltip with their purchased state; every other talent
	/// becomes the talent tooltip's current talent.
	/// </summary>
	private void OnTalentHovered(Talent talent)
	{
		if (talent is AbilityGainTalent abilityGainTalent)
		{
			AbilityTooltipPanel.SetAbility(abilityGainTalent.AbilityToGain, abilityGainTalent.Purchased);
		}
		else
		{
			TalentTooltipPanel.CurrentlyHoveredTalent = talent;
		}
	}

	/// <summary>
	/// The talent tooltip is cleared only if it still shows this talent, so a late dehover does not
	/// wipe a newer hover.
	/// </summary>
	private void OnTalentDehovered(Talent talent)
	{
		if (talent is AbilityGainTalent)
		{
			AbilityTooltipPanel.SetAbility(null, false);
		}
		else if (TalentTooltipPanel.CurrentlyHoveredTalent == talent)
		{
			TalentTooltipPanel.CurrentlyHoveredTalent = null;
		}
	}

	/// <summary>
	/// Does nothing until the run has shop contents. Slots at or beyond TalentsPerShop are hidden,
	/// active slots past the contents' length keep their old state, and null entries are emptied.
	/// With TalentsPerShop 3, five slots and contents [A, null, C], slots 0 and 2 are filled, slot
	/// 1 is emptied and slots 3 and 4 are hidden. Under gamepad input the first filled slot's buy
	/// button can be selected.
	/// </summary>
	private void RefreshPanel(bool select_first_button = true)
	{
		shopContents = runManager.TalentShopContents;
		if (shopContents == null)
		{
			return;
		}
		RerollButton.gameObject.SetActive(!runManager.CharacterSheet.ShopRerollDisabled);
		RerollCostText.text = "×" + shopContents.GetRerollCost();
		bool firstButtonSelected = false;
		for (int i = 0; i < TalentShopStubs.Count; i++)
		{
			TalentShopStub talentShopStub = TalentShopStubs[i];
			if (runManager.CharacterSheet.TalentsPerShop <= i)
			{
				talentShopStub.gameObject.SetActive(value: false);
				continue;
			}
			talentShopStub.gameObject.SetActive(value: true);
			if (shopContents.Talents.Count <= i)
			{
				continue;
			}
			Talent talent = shopContents.Talents[i];
			if (talent == null)
			{
				talentShopStub.EmptyStub();
				continue;
			}
			talentShopStub.RefreshStub(talent, shopContents.GetCostForTalent(talent), shopContents.GetTalentIsLocked(talent));
			if (select_first_button && InputManager.GamepadInputEnabled && !firstButtonSelected)
			{
				EventSystem.current.SetSelectedGameObject(talentShopStub.BuyButton.gameObject);
				firstButtonSelected = true;
			}
		}
		// Each lock button's right goes to the next slot with an active buy button, and each buy
		// button's left goes to the previous slot with an active lock button, skipping hidden or
		// empty slots; where none is found, the existing link is kept.
		for (int j = 0; j < TalentShopStubs.Count; j++)
		{
			TalentShopStub currentStub = TalentShopStubs[j];
			if (j < TalentShopStubs.Count - 1)
			{
				int nextActiveIndex = -1;
				for (int k = j + 1; k < TalentShopStubs.Count; k++)
				{
					if (TalentShopStubs[k].BuyButton.gameObject.activeInHierarchy)
					{
						nextActiveIndex = k;
						break;
					}
				}
				if (nextActiveIndex >= 0)
				{
					Navigation lockButtonNavigation = currentStub.LockButton.navigation;
					lockButtonNavigation.selectOnRight = TalentShopStubs[nextActiveIndex].BuyButton;
					currentStub.LockButton.navigation = lockButtonNavigation;
				}
			}
			if (j <= 0)
			{
				continue;
			}
			int previousActiveIndex = -1;
			for (int k = j - 1; k >= 0; k--)
			{
				if (TalentShopStubs[k].LockButton.gameObject.activeInHierarchy)
				{
					previousActiveIndex = k;
					break;
				}
			}
			if (previousActiveIndex >= 0)
			{
				Navigation buyButtonNavigation = currentStub.BuyButton.navigation;
				buyButtonNavigation.selectOnLeft = TalentShopStubs[previousActiveIndex].LockButton;
				currentStub.BuyButton.navigation = buyButtonNavigation;
			}
		}
		if (CanAcceptInput)
		{
			RefreshFocussedShopTalent();
		}
	}

	/// <summary>
	/// When input switches to the gamepad while the shop is showing, selects the buy button of the
	/// first active, non-empty slot.
	/// </summary>
	protected override void OnMostRecentInputIsFromGamepadStateChanged()
	{
		base.OnMostRecentInputIsFromGamepadStateChanged();
		if (!InputManager.GamepadInputEnabled || Hidden)
		{
			return;
		}
		for (int i = 0; i < TalentShopStubs.Count; i++)
		{
			TalentShopStub talentShopStub = TalentShopStubs[i];
			if (talentShopStub.gameObject.activeInHierarchy && !talentShopStub.StubIsEmpty)
			{
				EventSystem.current.SetSelectedGameObject(talentShopStub.BuyButton.gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Buys only if the player's resource covers the cost; otherwise nothing happens here.
	/// </summary>
	private void OnBuyTalentPressed(Talent talent)
	{
		int costForTalent = shopContents.GetCostForTalent(talent);
		if (runManager.PlayerInstance.Resource.CurrentValue >= costForTalent)
		{
			shopContents.BuyTalent(talent);
			RefreshPanel();
		}
	}

	private void OnToggleLockPressed(Talent talent)
	{
		if (shopContents.GetTalentIsLocked(talent))
		{
			shopContents.UnlockTalent(talent);
		}
		else
		{
			shopContents.LockTalent(talent);
		}
		RefreshPanel();
	}

	public void OnRerollPressed()
	{
		if (shopContents.CanReroll)
		{
			shopContents.UseReroll(true);
			RefreshPanel();
		}
	}

	public void OnExitPressed()
	{
		ExitShop();
	}

	/// <summary>
	/// Hides first so the selected slot's tooltip is cleared before the exit event and the new
	/// shop.
	/// </summary>
	private void ExitShop()
	{
		Hide();
		runManager.OnShopExit.Invoke();
		runManager.GenerateNewShop();
	}
}
