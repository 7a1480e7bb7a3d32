/*
 * Drives the player HUD: the level number, experience bar and portrait every frame, the health and
 * resource bars, and the gold, trophy and herb counters. Health and resource bars refresh with
 * animations on damage, heal and resource events, and without animations in SlowUpdate. Counters
 * appear only when the player's Resource is of the matching kind. Hovering a resource stub opens
 * the shared ResourceTooltipPanel with a name and current and maximum values looked up by
 * ResourceType. A level-up fades an overlay in and out, one fade at a time.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsPanel : Panel
{
	public PlayerResourceStub PlayerHPStub;
	public PlayerResourceStub PlayerMPStub;

	public ResourceTooltipPanel ResourceTooltipPanel;
	
	public TMP_Text LevelText;
	public Image ExperienceBar;
	public Image CharacterPortrait;
	public Image LevelUpOverlay;
	/// <summary>
	/// Experience bar frames in increasing fill order. UpdateProgressStats picks one by the
	/// fraction of the level completed.
	/// </summary>
	public List<Sprite> BarSprites = new List<Sprite>();

	[Header("Gold")]
	public ResourceStub GoldStub;
	public TMP_Text GoldText;

	[Header("Trophies")]
	public ResourceStub TrophyStub;
	public TMP_Text TrohpyText;

	[Header("Herbs")] 
	public ResourceStub BloodthistleStub;
	public TMP_Text BloodthistleText;
	public ResourceStub OceanbloomStub;
	public TMP_Text OceanbloomText;
	public ResourceStub GoldenrootStub;
	public TMP_Text GoldenrootText;
	public ResourceStub MagebristleStub;
	public TMP_Text MagebristleText;
	
	private RunManager runManager;
	private ResourcesManager resourcesManager;

	/// <summary>
	/// This field is non-null while the level-up overlay fade runs, and a level-up during that time
	/// is ignored.
	/// </summary>
	private Sequence currentFadeSequence;
	
	public override bool ShownByDefault => true;
	public override bool IsInteractable => true;

	protected override void Awake()
	{
		base.Awake();
		
		runManager = Manager.Get<RunManager>();
		resourcesManager = Manager.Get<ResourcesManager>();

		runManager.OnPlayerLevelUp.AddListener(OnPlayerLevelUp);
		// Event-driven refreshes use the default refresh_animations of true, unlike the periodic
		// calls in SlowUpdate.
		runManager.OnPlayerDamageTaken.AddListener(() => UpdatePlayerHealth());
		runManager.OnPlayerHealed.AddListener(() => UpdatePlayerHealth());
		runManager.OnResourceAdded.AddListener(() => UpdatePlayerMagicPoints());
		runManager.OnResourceRemoved.AddListener(() => UpdatePlayerMagicPoints());
		// Token images for the resource bar depend on the resource kind, so they are rebuilt
		// whenever the player's resource reports that it was initialised.
		runManager.PlayerInstance.OnResourceInitialised.AddListener(FullyRefreshUpdateAllResources);
		
		// Each hover lambda fixes the ResourceType for its stub. All dehovers share one handler
		// that only hides the tooltip.
		PlayerHPStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.HealthPoints));
		PlayerHPStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		PlayerMPStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Resource));
		PlayerMPStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		GoldStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Gold));
		GoldStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		TrophyStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Trophies));
		TrophyStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		BloodthistleStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Bloodthistle));
		BloodthistleStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		OceanbloomStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Bubblebloom));
		OceanbloomStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		GoldenrootStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Cinderoot));
		GoldenrootStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
		MagebristleStub.OnResourceStubHovered.AddListener(() => OnResourceStubHovered(ResourceType.Mageleaf));
		MagebristleStub.OnResourceStubDehovered.AddListener(OnResourceStubDehovered);
	}

	public void OnResourceStubHovered(ResourceType resource_type)
	{
		// The values are read once at hover time and are not updated while the tooltip stays open.
		var resourceName = GetResourceName(resource_type);
		var currentValue = GetCurrentValue(resource_type);
		var maxValue = GetMaximumValue(resource_type);
			
		ResourceTooltipPanel.SetResource(resourceName, currentValue, maxValue);
		ResourceTooltipPanel.Show();
	}

	private string GetResourceName(ResourceType resource_type)
	{
		// The health text is fetched on every call, whatever the type. Unknown types fall back to
		// the literal placeholder name.
		var healthPointsText = localizationManager.GetLocalizedValue("General-HealthPoints");
		
		switch (resource_type)
		{
			case ResourceType.HealthPoints:
				return healthPointsText;
			case ResourceType.Resource:
				return runManager.PlayerInstance.Resource.Name;
			case ResourceType.Gold:
				return localizationManager.GetLocalizedValue("Resource-Gold-Name");
			case ResourceType.Trophies:
				return localizationManager.GetLocalizedValue("Resource-Trophies-Name");
			case ResourceType.Bloodthistle:
			case ResourceType.Bubblebloom:
			case ResourceType.Cinderoot:
			case ResourceType.Mageleaf:
				// The herb key is built from the enum name, so Mageleaf gives
				// Resource-Herb-Mageleaf.
				return localizationManager.GetLocalizedValue($"Resource-Herb-{resource_type.ToString()}");
			default:
				return "RESOURCE_NAME";
		}
	}

	private int GetCurrentValue(ResourceType resource_type)
	{
		// bootstrap is null unless the player's resource is Herbs, and in that case the herb cases
		// fall through to the final return 0.
		var bootstrap = runManager.PlayerInstance.Resource as Herbs;

		switch (resource_type)
		{
			case ResourceType.HealthPoints:
				return runManager.PlayerInstance.CurrentHealthPoints;
			case ResourceType.Resource:
			// Gold and Trophies read the same CurrentValue as Resource, since their counters only
			// show while the player's resource is that kind.
			case ResourceType.Gold:
				return runManager.PlayerInstance.Resource.CurrentValue;
			case ResourceType.Trophies:
				return runManager.PlayerInstance.Resource.CurrentValue;
			case ResourceType.Bloodthistle:
				if (bootstrap != null) return bootstrap.GetHerbCount(HerbType.Bloodthistle);
				break;
			case ResourceType.Bubblebloom:
				if (bootstrap != null) return bootstrap.GetHerbCount(HerbType.Bubblebloom);
				break;
			case ResourceType.Cinderoot:
				if (bootstrap != null) return bootstrap.GetHerbCount(HerbType.Cinderoot);
				break;
			case ResourceType.Mageleaf:
				if (bootstrap != null) return bootstrap.GetHerbCount(HerbType.Mageleaf);
				break;
			default:
				return 0;
		}
		
		return 0;
	}

	private int GetMaximumValue(ResourceType resource_type)
	{
		// Herbs use a fixed cap of 99 in the tooltip, whatever their count.
		switch (resource_type)
		{
			case ResourceType.HealthPoints:
				return runManager.PlayerInstance.MaxHealthPoints;
			case ResourceType.Resource:
			case ResourceType.Gold:
				return runManager.PlayerInstance.Resource.MaximumValue;
			case ResourceType.Bloodthistle:
			case ResourceType.Bubblebloom:
			case ResourceType.Cinderoot:
			case ResourceType.Mageleaf:
				return 99;
			default:
				return 0;
		}
	}

	public void OnResourceStubDehovered()
	{
		ResourceTooltipPanel.Hide();
	}

	/// <summary>
	/// Performs the initial refresh, which is repeated whenever the player's resource reports that
	/// it was initialised.
	/// </summary>
	private void Start()
	{
		FullyRefreshUpdateAllResources();
	}

	private void FullyRefreshUpdateAllResources()
	{
		var playerResource = runManager.PlayerInstance.Resource;

		// With no resource, the token images are left alone but both bars still refresh. A
		// resource that hides its bar deactivates the MP stub, and nothing here reactivates it.
		if (playerResource != null)
		{
			if (!playerResource.HideResourceBar)
			{
				var magicResourceTokens = resourcesManager.GetResourceTokenImageSet(runManager.PlayerInstance.Resource);
				PlayerMPStub.SetTokenImages(magicResourceTokens);
			}
			else
				PlayerMPStub.gameObject.SetActive(false);
		}
		
		UpdatePlayerMagicPoints();
		UpdatePlayerHealth();
	}

	private void OnPlayerLevelUp()
	{
		// The sequence fades the overlay in over 0.25 s, holds for 0.5 s, then fades it out over 1
		// s. onComplete clears the field so the next level-up can play.
		if (currentFadeSequence != null)
			return;

		currentFadeSequence = DOTween.Sequence();
		currentFadeSequence.Append(LevelUpOverlay.DOFade(1f, 0.25f));
		currentFadeSequence.AppendInterval(0.5f);
		currentFadeSequence.Append(LevelUpOverlay.DOFade(0f, 1f));
		currentFadeSequence.onComplete += () => currentFadeSequence = null;
	}

	protected override void Update()
	{
		base.Update();
		
		UpdateProgressStats();
	}

	protected override void SlowUpdate()
	{
		base.SlowUpdate();
		
		UpdatePlayerHealth(false);
		UpdatePlayerMagicPoints(false);
		
		UpdateGold();
		UpdateTrophies();
		UpdateHerbs();
	}

	private void UpdateProgressStats()
	{
		LevelText.text = runManager.Level.ToString();

		// The experience fraction is multiplied by the sprite count, floored and clamped. With 10
		// sprites, 30 of 100 XP gives floor(3.0) = 3, and 100 of 100 gives 10, which is clamped to
		// the last index, 9.
		var percentComplete = Mathf.FloorToInt((float)runManager.ExperienceIntoLevel / runManager.ExperienceForNextLevelUp * BarSprites.Count);
		var index = Mathf.Clamp(percentComplete, 0, BarSprites.Count - 1);
		ExperienceBar.sprite = BarSprites[index];

		var characterReferenceName = runManager.CharacterClass.ReferenceName;
		var characterSkin = runManager.CharacterSkin;
		// A skin with a non-empty visual override reference replaces the class's reference for the
		// portrait lookup.
		if (!string.IsNullOrEmpty(characterSkin.CharacterVisualOverrideReference))
			characterReferenceName = characterSkin.CharacterVisualOverrideReference;
		
		CharacterPortrait.sprite = resourcesManager.GetCharacterImage(characterReferenceName);
	}

	private void UpdatePlayerHealth(bool refresh_animations = true)
	{
		var currentHealthPoints = runManager.PlayerInstance.CurrentHealthPoints;
		// Current health comes from the player instance, but the maximum comes from the character
		// sheet.
		var maxHealthPoints = runManager.CharacterSheet.MaxHealthPoints;

		PlayerHPStub.Refresh(currentHealthPoints, maxHealthPoints, refresh_animations);
	}

	private void UpdatePlayerMagicPoints(bool refresh_animations = true)
	{
		// The current value is rounded to the run's resource increment before display, while the
		// maximum is used as is.
		var currentMagicPoints = runManager.RoundToNearestResourceIncrement(runManager.PlayerInstance.CurrentResourceValue);
		var maxMagicPoints = runManager.PlayerInstance.MaxResourcePoints;
		
		PlayerMPStub.Refresh(currentMagicPoints, maxMagicPoints, refresh_animations);
	}

	private void UpdateGold()
	{
		var resource = runManager.PlayerInstance.Resource;

		// The gold text is left untouched while the counter is hidden.
		var showGold = resource is Gold;
		GoldStub.gameObject.SetActive(showGold);

		if (showGold)
			GoldText.text = "×" + resource.CurrentValue;
	}
	
	private void UpdateTrophies()
	{
		var resource = runManager.PlayerInstance.Resource;

		var showTrophies = resource is Trophies;
		TrophyStub.gameObject.SetActive(showTrophies);

		if (showTrophies)
			TrohpyText.text = "×" + resource.CurrentValue;
	}

	private void UpdateHerbs()
	{
		var resource = runManager.PlayerInstance.Resource;

		// All four herb stubs are hidden first, so a non-Herbs resource leaves none of them
		// visible.
		BloodthistleStub.gameObject.SetActive(false);
		OceanbloomStub.gameObject.SetActive(false);
		GoldenrootStub.gameObject.SetActive(false);
		MagebristleStub.gameObject.SetActive(false);

		var herbs = resource as Herbs;
		if (herbs != null)
		{
			var bloodthistleValue = herbs.GetHerbCount(HerbType.Bloodthistle);
			var oceanbloomValue = herbs.GetHerbCount(HerbType.Bubblebloom);
			var cinderootValue = herbs.GetHerbCount(HerbType.Cinderoot);
			var mageleafValue = herbs.GetHerbCount(HerbType.Mageleaf);

			BloodthistleText.text = "×" + bloodthistleValue;
			OceanbloomText.text = "×" + oceanbloomValue;
			GoldenrootText.text = "×" + cinderootValue;
			MagebristleText.text = "×" + mageleafValue;
			
			// A herb with a zero count still gets its text updated, but its stub stays hidden.
			BloodthistleStub.gameObject.SetActive(bloodthistleValue > 0);
			OceanbloomStub.gameObject.SetActive(oceanbloomValue > 0);
			GoldenrootStub.gameObject.SetActive(cinderootValue > 0);
			MagebristleStub.gameObject.SetActive(mageleafValue > 0);
		}
	}
}
