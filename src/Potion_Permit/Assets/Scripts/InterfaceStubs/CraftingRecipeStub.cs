/*
 * One slot of a potion recipe. It holds a herb type, with HerbType.Length meaning empty. Each
 * frame it redraws its icon from the player's Herbs resource. A click reports its SlotNumber.
 */
using UnityEngine;
using UnityEngine.Events;
using UIModule;
using InControl;
using UnityEngine.UI;

public class CraftingRecipeStub : Stub
{
	public Image IngredientIcon;
	public UnityEvent<int> OnCraftingRecipeStubClicked = new UnityEvent<int>();

	public HerbType HerbType = HerbType.Length;
	public int SlotNumber;

	RunManager runManager;

	protected override void Awake()
	{
		base.Awake();

		runManager = Manager.Get<RunManager>();
	}

	public void SetRecipeIngredient(HerbType herb_type)
	{
		HerbType = herb_type;
	}

    private void Update()
	{
		if (HerbType is HerbType.Length)
		{
			IngredientIcon.gameObject.SetActive(false);
			return;
		}

		// If the player's resource is not Herbs, the icon keeps whatever state it had before.
		if (runManager.PlayerInstance.Resource is not Herbs herbs)
        {
			return;
        }

		IngredientIcon.gameObject.SetActive(true);
		IngredientIcon.sprite = herbs.GetHerbIcon(HerbType);
	}

	public void OnCraftingStubButtonClicked()
	{
		OnCraftingRecipeStubClicked.Invoke(SlotNumber);
	}
}
