/*
 * In the potion crafting screen, the player moves herbs from the Herbs resource into recipe slots.
 * Each placement takes one unit, and clearing a slot gives it back. Every change rebuilds a
 * preview ability from the filled slots and shows it through a placeholder AbilityGainTalent and a
 * tooltip. Crafting does one of three things: it sends the recipe to the potion deck, adds charges
 * to an owned ability with the same ingredients, or adds a new ability. When four abilities are
 * already held, the new one replaces the first after a confirmation. After a craft the recipe
 * stays in its slots and its herbs are taken again if stock allows; otherwise the slots reset.
 * Exiting returns every slotted herb.
 */
using System.Collections.Generic;
using UnityEngine;
using UIModule;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;
using TMPro;

public class PotionCraftingPanel : Panel
{
	public IngredientChoicePanel IngredientChoicePanel;
	public Button CraftingButton;

	[Header("Ingredients")]
	public List<CraftingIngredientStub> CraftingIngredientStubs;

	[Header("Recipe")]
	public List<CraftingRecipeStub> RecipeSlots;

	[Header("Potion")]
	public TMP_Text PotionAbilityName;
	public TreeTalentStub PotionAbilityStub;
	public AbilityTooltipPanel AbilityTooltipPanel;

	[Header("Prompts")]
	public GameObject RemoveIngredientsPrompt;

	AbilityGainTalent abilityGainTalent;
	Ability currentAbility;
	RunManager runManager;
	Herbs herbResource;
	ConfirmationPopupPanel confirmationPopupPanel;

    /// <summary>
    /// Input is taken only once both the confirmation popup and the ingredient choice panel are
    /// done taking input.
    /// </summary>
    public override bool CanAcceptInput => base.CanAcceptInput && confirmationPopupPanel.DoneAcceptingInput
												&& IngredientChoicePanel.DoneAcceptingInput;
    /// <summary>
    /// While the ingredient choice panel is open, this panel does not grab the initial button
    /// selection.
    /// </summary>
    public override bool BlockInitialButtonSelection => IngredientChoicePanel.Shown;

    protected override void Awake()
	{
		base.Awake();

		runManager = Manager.Get<RunManager>();
		runManager.OnPotionCraftingEntered.AddListener(Show);
		// herbResource is null when the player's resource is not Herbs; the ingredient and slot
		// handlers then return early.
		herbResource = runManager.PlayerInstance.Resource as Herbs;

		// Set up choices
		for (int i = 0; i < CraftingIngredientStubs.Count; i++)
		{
			CraftingIngredientStub stub = CraftingIngredientStubs[i];
			// Ingredient stubs map to herb types by list position, so stub i shows the herb whose
			// enum value is i.
			stub.DisplayIngredient((HerbType)i);
			stub.OnCraftingIngredientPressed.AddListener(OnCraftingIngredientPressed);
		}

		for (int i = 0; i < RecipeSlots.Count; i++)
		{
			RecipeSlots[i].OnCraftingRecipeStubClicked.AddListener(OnRecipeSlotPressed);
		}

		// Create fake talent for tooltips
		abilityGainTalent = new AbilityGainTalent();
		// Its AbilityToGain is replaced on every refresh, so this one instance serves for the
		// panel's lifetime.
		abilityGainTalent.IsShopOrCraftingTalent = true;
		PotionAbilityStub.SetTalent(abilityGainTalent);
		PotionAbilityStub.OnTalentHovered.AddListener(OnTalentHovered);
		PotionAbilityStub.OnTalentDehovered.AddListener(OnTalentDehovered);

		IngredientChoicePanel.OnHidden.AddListener(OnIngredientChoicePanelHidden);

		ResetCurrentRecipePotion();
	}

	private void OnIngredientChoicePanelHidden()
    {
		// When the ingredient choice panel closes, gamepad users get a selection back, but only
		// while this panel is still open.
		if (Shown && InputManager.GamepadInputEnabled)
        {
			SelectInitiallySelectedButton();
        }
    }

    private void Start()
	{
		// CanAcceptInput reads this panel, so it has to be found before this panel takes input.
		confirmationPopupPanel = Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>();
	}

	protected override void Update()
	{
		base.Update();

		RemoveIngredientsPrompt.gameObject.SetActive(InputManager.GamepadInputEnabled);

		bool is_valid_recipe = GetIsValidRecipe();
		// The button is enabled only while at least one slot holds a herb.
		CraftingButton.interactable = is_valid_recipe;

		if (!CanAcceptInput)
		{
			return;
        }

		// The reroll action doubles as a craft shortcut, and it works only with a valid recipe.
		if (InputManager.TalentedActionSet.RerollTalentShop.WasPressed && is_valid_recipe)
		{
			OnCraftPressed();
		}

		if (InputManager.TalentedActionSet.Back.WasPressed)
		{
			OnExitPressed();
		}

		if (InputManager.TalentedActionSet.RemoveAllIngredients.WasPressed)
		{
			// Empty all slots
			for (int i = 0; i < RecipeSlots.Count; i++)
			{
				// Each call returns that slot's herb; OnRecipeSlotPressed skips empty slots.
				OnRecipeSlotPressed(i);
			}
		}
	}

	bool GetIsValidRecipe() => GetIngredients().Count > 0;

	protected override void OnMostRecentInputIsFromGamepadStateChanged()
	{
		base.OnMostRecentInputIsFromGamepadStateChanged();
		if (InputManager.GamepadInputEnabled && CanAcceptInput)
		{
			// Switching to gamepad shows the preview tooltip at once, without waiting for a hover.
			OnTalentHovered(abilityGainTalent);
		}
	}

	public override void Show()
	{
		base.Show();

		ResetCurrentRecipePotion();
	}

	public void ResetCurrentRecipePotion()
	{
		for (int i = 0; i < RecipeSlots.Count; i++)
		{
			RecipeSlots[i].SetRecipeIngredient(HerbType.Length);
		}

		RefreshCurrentRecipePotion();
	}

	public void TryApplyRecipe(List<HerbType> recipe)
	{
		// Herbs are placed in order, and stock is checked as each is placed. For example, a recipe
		// of two Mageleaf with one in stock places the first, fails at the second, and then
		// empties every slot with its herbs returned.
		for (int i = 0; i < recipe.Count; i++)
		{
			HerbType herb = recipe[i];
			if (herbResource.GetHerbCount(herb) <= 0)
			{
				EmptyAllSlots();
				return;
			}

			OnCraftingIngredientPressed(herb);
		}
	}

	public void OnCraftingIngredientPressed(HerbType herb_type)
	{
		if (herbResource == null)
		{
			return;
		}

		if (herbResource.GetHerbCount(herb_type) <= 0)
		{
			return;
		}

		// Find empty slot
		bool slot_was_empty = false;
		// The first empty slot in list order is filled. If every slot is full, nothing is placed
		// and no herb is spent, but the preview still refreshes.
		for (int i = 0; i < RecipeSlots.Count; i++)
		{
			CraftingRecipeStub slot = RecipeSlots[i];
			if (slot.HerbType == HerbType.Length)
			{
				slot_was_empty = true;
				slot.SetRecipeIngredient(herb_type);
				break;
			}
		}

		if (slot_was_empty)
		{
			herbResource.ChangeHerbCount(herb_type, -1);
		}
		RefreshCurrentRecipePotion();
	}

	void OnRecipeSlotPressed(int slot)
	{
		if (herbResource == null)
		{
			return;
		}

		CraftingRecipeStub recipe_slot = RecipeSlots[slot];
		HerbType herb = recipe_slot.HerbType;

		if (herb is HerbType.Length)
		{
			return;
        }

		// Give ingredient back
		herbResource.ChangeHerbCount(herb, 1, report_change: false);
		recipe_slot.SetRecipeIngredient(HerbType.Length);
		RefreshCurrentRecipePotion();
	}

	/// <summary>
	/// Each refresh builds a new ability from the slots, resets its cooldown and charges, and
	/// points the placeholder talent at it. With no filled slot, the preview is hidden and
	/// currentAbility becomes null.
	/// </summary>
	void RefreshCurrentRecipePotion()
	{
		if (!GetIsValidRecipe())
		{
			currentAbility = null;
			PotionAbilityName.text = "Choose Recipe";
			PotionAbilityStub.gameObject.SetActive(false);
			PotionAbilityStub.TalentHiddenCircle.gameObject.SetActive(false);
			return;
		}

		PotionAbilityStub.gameObject.SetActive(true);
		currentAbility = GetAbilityForCurrentRecipe();
		currentAbility.ResetCooldownAndCharges();
		abilityGainTalent.AbilityToGain = currentAbility;

		PotionAbilityName.text = abilityGainTalent.AbilityToGain.DisplayName;
		PotionAbilityStub.SetTalent(abilityGainTalent);

		if (InputManager.GamepadInputEnabled && CanAcceptInput)
		{
			OnTalentHovered(abilityGainTalent);
		}
	}

	/// <summary>
	/// Counts how many of each herb the kept recipe needs and checks stock slot by slot. Slots
	/// holding Mageleaf, Mageleaf with one Mageleaf left fail at the second slot, so the slots
	/// reset; herbs used by the craft are not returned. Otherwise the same herbs are taken again,
	/// so the recipe stays ready. Only these four herb types may sit in slots, since any other
	/// would throw on the increment.
	/// </summary>
	void ClearIngredientsIfNecessary()
	{
		// Check if the player has any ingredients to clear
		bool should_reset = false;

		// Check each individual slot
		Dictionary<HerbType, int> current_recipe_herbs = new()
		{
			{ HerbType.Bloodthistle, 0 },
			{ HerbType.Bubblebloom, 0 },
			{ HerbType.Cinderoot, 0 },
			{ HerbType.Mageleaf, 0 }
		};
		for (int i = 0; i < RecipeSlots.Count; i++)
		{
			HerbType herb = RecipeSlots[i].HerbType;
			if (herb is not(HerbType.Length))
			{
				current_recipe_herbs[herb]++;
				if (herbResource.GetHerbCount(herb) < current_recipe_herbs[herb])
				{
					should_reset = true;
					break;
				}
			}
		}

		if (should_reset)
		{
			ResetCurrentRecipePotion();
		}
		else
		{
			// Clear herbs from recipe
			for (int i = 0; i < RecipeSlots.Count; i++)
			{
				HerbType herb = RecipeSlots[i].HerbType;
				if (herb is not(HerbType.Length))
				{
					herbResource.ChangeHerbCount(herb, -1);
				}
			}
		}
		
		RefreshCurrentRecipePotion();
	}

	public void OnCraftPressed()
	{
		if (runManager.CharacterSheet.IsUsingPotionDeck)
		{
			// Add recipe to deck
			runManager.OnPotionRecipeAddedToDeck.Invoke(GetIngredients());
			ClearIngredientsIfNecessary();
			return;
		}

		// Check if an ability of the same ingredients already exists 
		Ability ability = TryGetExistingAbilityOfSameIngredients();
		if (ability != null)
		{
			// The owned ability gains the preview's EffectiveMaxCharges both as extra capacity and
			// as current charges. A preview maximum of 3 adds 3 to each.
			int charges_to_add = currentAbility.EffectiveMaxCharges;
			ability.AbilitySpecificChargesAddition += charges_to_add;
            ability.GainCharges(charges_to_add);

			// Notify recraft
			runManager.OnAbilityRecrafted.Invoke(ability);

			ClearIngredientsIfNecessary();
			return;
		}

		// With four or more abilities, the first entry of Abilities is removed only after the
		// player confirms. If the player declines, the recipe stays in its slots.
		if (runManager.CharacterSheet.AbilityList.Count >= 4)
        {
			// Replace if already at max abilities
			string format = Manager.Get<LocalizationManager>().GetLocalizedValue("General-CraftingWillReplace");
			// The localized format takes the replaced ability's name as {0} and the new potion's
			// name as {1}.
			format = string.Format(format, runManager.CharacterSheet.Abilities[0].DisplayName,
											abilityGainTalent.ReferenceName);

			uiManager.GetPanel<ConfirmationPopupPanel>().Show(format, () =>
			{
				runManager.RemoveAbility(runManager.CharacterSheet.Abilities[0]);
				ExecuteCraft();
				ClearIngredientsIfNecessary();
			});
			return;
        }

		ExecuteCraft();
		ClearIngredientsIfNecessary();
	}

	private void ExecuteCraft()
    {
        // Create new potion ability
        List<HerbType> ingredients = GetIngredients();
        HerbType first_ingredient = ingredients.Count > 0 ? ingredients[0] : HerbType.Length;

        // The preview instance itself becomes the player's ability. The refresh in
        // ClearIngredientsIfNecessary then builds a fresh one.
        runManager.AddAbility(currentAbility);

        // FirstIngredient is set after AddAbility but before OnPotionAbilityCrafted fires, so
        // listeners of that event see it.
        currentAbility.FirstIngredient = first_ingredient;
        runManager.OnPotionAbilityCrafted.Invoke(currentAbility);
    }

    public override void Hide()
	{
		base.Hide();

		// Hiding the panel also clears the ability tooltip.
		OnTalentDehovered(abilityGainTalent);
	}

	Ability TryGetExistingAbilityOfSameIngredients()
	{
		return runManager.CharacterSheet.AbilityList.FirstOrDefault(a => AbilityIsOfSameIngredients(a));
	}

	/// <summary>
	/// Matching compares the ability class and the second through fourth ingredients, not
	/// FirstIngredient. So any two one-herb bolts match whichever herb each used.
	/// </summary>
	bool AbilityIsOfSameIngredients(Ability ability)
	{
		if (ability.GetType() != currentAbility.GetType())
		{
			return false;
		}

		if (ability.SecondIngredient != currentAbility.SecondIngredient)
        {
			return false;
        }

		if (ability.ThirdIngredient != currentAbility.ThirdIngredient)
		{
			return false;
		}

		if (ability.FourthIngredient != currentAbility.FourthIngredient)
		{
			return false;
		}

		if (ability is PotionBoltAbility existing_bolt_ability
			&& currentAbility is PotionBoltAbility current_bolt_ability)
        {
			// Keeps the no-ingredient bolt apart from a bolt crafted from herbs.
			if (existing_bolt_ability.IsNoIngredient != current_bolt_ability.IsNoIngredient)
            {
				return false;
            }
        }

		return true;
	}

	/// <summary>
	/// Every slotted herb is returned before the panel closes.
	/// </summary>
	public void OnExitPressed()
	{
		EmptyAllSlots();
		Hide();
	}

	public void EmptyAllSlots()
	{
		// Give all back
		for (int i = 0; i < RecipeSlots.Count; i++)
		{
			OnRecipeSlotPressed(i);
		}
	}

	/// <summary>
	/// Order follows the slots with empty ones skipped. Slots [Mageleaf, empty, Cinderoot] give
	/// [Mageleaf, Cinderoot], so Cinderoot becomes SecondIngredient.
	/// </summary>
	List<HerbType> GetIngredients()
	{
		List<HerbType> ingredients = new();
		for (int i = 0; i < RecipeSlots.Count; i++)
		{
			HerbType herb = RecipeSlots[i].HerbType;
			if (herb is not(HerbType.Length))
			{
				ingredients.Add(herb);
			}
		}

		return ingredients;
	}

	Ability GetAbilityForCurrentRecipe()
	{
		List<HerbType> ingredients = GetIngredients();
		Ability ability = GetIngredientsAbility(GetIngredients());

        if (ingredients.Count >= 2)
        {
			HerbType second = ingredients[1];
			if (second is not(HerbType.Length))
            {
				ability.SecondIngredient = second;
            }
        }

        if (ingredients.Count >= 3)
        {
			HerbType third = ingredients[2];
			if (third is not(HerbType.Length))
			{
				ability.ThirdIngredient = third;
			}
		}

		if (ingredients.Count >= 4)
		{
			HerbType fourth = ingredients[3];
			if (fourth is not(HerbType.Length))
			{
				ability.FourthIngredient = fourth;
				ability.ResetCharges();
			}
		}

		return ability;
	}

	/// <summary>
	/// No herbs gives a no-ingredient bolt with its charges reset. One herb gives a plain bolt
	/// whatever the herb. Two or more choose by the first herb: Cinderoot gives a nova, Mageleaf a
	/// bolt, Bubblebloom a wave, Bloodthistle a lance, and anything else a bolt.
	/// </summary>
	public static Ability GetIngredientsAbility(List<HerbType> ingredients)
    {
		if (ingredients.Count is 1)
        {
			return new PotionBoltAbility();
        }

		if (ingredients.Count is 0)
        {
			PotionBoltAbility bolt_ability = new()
			{
				IsNoIngredient = true
			};
			bolt_ability.ResetCharges();
			return bolt_ability;
		}

		if (ingredients[0] == HerbType.Cinderoot)
        {
			return new PotionNovaAbility();
        }

		if (ingredients[0] == HerbType.Mageleaf)
        {
			return new PotionBoltAbility();
        }

		if (ingredients[0] == HerbType.Bubblebloom)
		{
			return new PotionWaveAbility();
		}

		if (ingredients[0] is HerbType.Bloodthistle)
		{
			return new PotionLanceAbility();
		}

		return new PotionBoltAbility();
	}

	/// <summary>
	/// Only AbilityGainTalent hovers affect the tooltip, which shows the ability together with the
	/// talent's Purchased flag.
	/// </summary>
	void OnTalentHovered(Talent talent)
	{
		if (talent is AbilityGainTalent ability_talent)
        {
			// Show the tooltip preview of what ability would be crafted
			AbilityTooltipPanel.SetAbility(ability_talent.AbilityToGain, ability_talent.Purchased);
			return;
        }
	}

	void OnTalentDehovered(Talent talent)
	{
		if (talent is AbilityGainTalent ability_talent)
        {
			AbilityTooltipPanel.SetAbility(null);
			return;
        }
	}
}
