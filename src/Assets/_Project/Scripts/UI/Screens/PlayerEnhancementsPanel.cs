/*
 * Lists the player's purchased talents that carry an enhancement, one per child TalentStub, and
 * shows the enhancement text in a tooltip while a stub is hovered. EnhancementTooltipStub starts
 * hidden and is filled on each Show. The panel rebuilds the list in Awake and on every FastUpdate.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class EnhancementTooltipStub : Panel
{
	public TMP_Text EnhancementDescription;
	
	protected override void Awake()
	{
		base.Awake();
		HideFast(false);
	}

	public void Show(Talent enhancement_talent)
	{
		Show();
		EnhancementDescription.text = enhancement_talent.Enhancement;
	}
}

public class PlayerEnhancementsPanel : Panel
{
	[SerializeField]
	private EnhancementTooltipStub enhancementTooltipStub;
	
	private TalentStub[] talentStubs;

	private RunManager runManager;

	public override bool ShownByDefault => true;

	protected override void Awake()
	{
		base.Awake();

		talentStubs = transform.GetComponentsInChildren<TalentStub>();
		runManager = Manager.Get<RunManager>();
		
		RefreshDisplayedEnhancements();
	}

	protected override void FastUpdate()
	{
		base.FastUpdate();
		
		RefreshDisplayedEnhancements();
	}

	private void RefreshDisplayedEnhancements()
	{
		// Talents are sorted by rarity, highest first, then filtered. Stubs beyond the list length
		// are deactivated, so 2 enhancements and 5 stubs leave stubs 2 to 4 hidden.
		var purchasedEnhancements = runManager.CharacterSheet.EnhancingPurchasedTalents
			.OrderByDescending(t => t.Rarity)
			.Where(t => t.HasEnhancement)
			.ToList();
		
		for (var i = 0; i < talentStubs.Length; ++i)
		{
			var stub = talentStubs[i];
			
			if (purchasedEnhancements.Count > i)
			{
				var talent = purchasedEnhancements[i];
				stub.SetTalent(talent);
			}
			
			stub.gameObject.SetActive(purchasedEnhancements.Count > i);

			// Removing before adding keeps one listener per stub, even though this runs on every
			// FastUpdate.
			stub.OnTalentHovered.RemoveListener(OnTalentHovered);
			stub.OnTalentDehovered.RemoveListener(OnTalentDehovered);
			stub.OnTalentHovered.AddListener(OnTalentHovered);
			stub.OnTalentDehovered.AddListener(OnTalentDehovered);
		}
	}

	private void OnTalentHovered(Talent talent)
	{
		enhancementTooltipStub.Show(talent);
	}

	private void OnTalentDehovered(Talent talent)
	{
		enhancementTooltipStub.Hide();
	}
}
