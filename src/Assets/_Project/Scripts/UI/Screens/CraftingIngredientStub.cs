/*
 * Shows one herb type as a crafting ingredient. DisplayIngredient picks the herb, Update redraws
 * its name, icon and count every frame from the player's Herbs resource, and a button click raises
 * OnCraftingIngredientPressed with that herb type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CraftingIngredientStub : Stub
{
	private RunManager runManager;

	public Image IngredientIcon;
	public TMP_Text IngredientName;
	public TMP_Text IngredientValue;
	
	public HerbType HerbType;
	
	public UnityEvent<HerbType> OnCraftingIngredientPressed = new UnityEvent<HerbType>();
	
	protected override void Awake()
	{
		base.Awake();

		runManager = Manager.Get<RunManager>();
	}

	public void DisplayIngredient(HerbType herb_type)
	{
		HerbType = herb_type;
	}

	private void Update()
	{
		IngredientName.text = HerbType.ToString();
		
		var herbs = runManager.PlayerInstance.Resource as Herbs;
		// If the player's resource is not Herbs, only the name is refreshed, and the icon and
		// count keep their last values.
		if (herbs == null)
			return;

		IngredientIcon.sprite = herbs.GetHerbIcon(HerbType);
		IngredientValue.text = "×" + herbs.GetHerbCount(HerbType);
	}
	
	public void OnCraftingIngredientButtonClicked()
	{
		OnCraftingIngredientPressed.Invoke(HerbType);
	}
}
