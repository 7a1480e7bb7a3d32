/*
 * Lists every hex type, sorted by rarity, across pages sized by the number of hex buttons. Show
 * resets to page 0 and fetches the hex types. Each refresh instantiates and sorts all hexes, fills
 * the buttons for the current page from the saved discovered list, selects the first slot and
 * updates the page text and buttons. Gamepad actions in Update and the page buttons move between
 * pages, and selecting a slot fills the info area with the hex's icon, name and description, or
 * with an unlock hint.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using System.Linq;
using System;

public class CompendiumHexesPanel : Panel
{
    public CompendiumPanel CompendiumPanel;

    public TMPro.TMP_Text ClassTalentsDescriptor;
    [Header("Page Controls")]
    public TMP_Text PageInfo;
    public Button NextPageButton;
    public Button PreviousPageButton;

    [Header("Buttons")]
    public List<CompendiumHexButton> HexButtons = new List<CompendiumHexButton>();

    [Header("Enemy Pack Info")]
    public TMP_Text TalentName;
    public Image TalentImage;
    public TMP_Text TalentDescription;

    private ResourcesManager resourcesManager;

    private int currentPageIndex;
    /// <summary>
    /// Hex types from StatisticsUtility, fetched again on each Show. Their count decides how many
    /// pages exist.
    /// </summary>
    private List<Type> hexTypes = new List<Type>();

    private const int TALENTS_PER_ROW = 5;

    public PlayerClass TargetClass => CompendiumPanel.MostRecentlyClickedClass;
    private int talentsPerPage => HexButtons.Count;
	/// <summary>
	/// Last valid page index. For example, 12 hex types over 5 buttons gives ceil(2.4) - 1 = 2.
	/// </summary>
	private int maximumPageIndex => Mathf.CeilToInt((float)hexTypes.Count / talentsPerPage) - 1;

	protected override void Awake()
	{
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();

        for (int i = 0; i < HexButtons.Count; i++)
		{
            CompendiumHexButton talent_button = HexButtons[i];

			talent_button.OnClicked.AddListener(OnPortalIndexClicked);

            // With five per row, button 6 is column 1 of row 1, so it links left to 5, up to 1 and
            // down to 11 when 6 < Count - 5.
            int button_x = i % TALENTS_PER_ROW;
            int button_y = Mathf.FloorToInt(i / TALENTS_PER_ROW);

            Button button = talent_button.GetComponent<Button>();
            // Navigation is a struct, so the copy edited here only takes effect once it is
            // assigned back at the end of the loop.
            Navigation navigation = button.navigation;

            if (button_x > 0)
                navigation.selectOnLeft = HexButtons[i - 1].GetComponent<Button>();
            if (button_x < TALENTS_PER_ROW - 1)
                if (i + 1 < HexButtons.Count)
                    navigation.selectOnRight = HexButtons[i + 1].GetComponent<Button>();

            if (button_y > 0)
                navigation.selectOnUp = HexButtons[i - TALENTS_PER_ROW].GetComponent<Button>();
            if (i < HexButtons.Count - TALENTS_PER_ROW)
                navigation.selectOnDown = HexButtons[i + TALENTS_PER_ROW].GetComponent<Button>();

            button.navigation = navigation;
        }
    }

	protected override void Update()
	{
		base.Update();

		// The page actions are ignored while the panel is hidden or gamepad input is off.
		if (Hidden)
			return;

		if (!InputManager.GamepadInputEnabled)
			return;

		if (InputManager.TalentedActionSet.MasteryUp.WasPressed)
			OnNextPageClicked();

		if (InputManager.TalentedActionSet.MasteryDown.WasPressed)
			OnPreviousPageClicked();
	}

	public override void Show()
    {
        base.Show();

		ClassTalentsDescriptor.text = localizationManager.GetLocalizedValue("General-Hexes");

        currentPageIndex = 0;
		hexTypes = StatisticsUtility.GetAllHexTypes();

		RefreshDisplayedEnemyPacks();
    }

    private void RefreshDisplayedEnemyPacks()
    {
        // Position in the sorted list where this page begins. For example, page 1 with 5 buttons
        // starts at 5.
        int first_index = currentPageIndex * talentsPerPage;
		
		List<string> discovered_enemy_packs = SaveManager.GetDiscoveredHexes();

        List<Hex> hexes = new List<Hex>();

		// Every hex type is instantiated on each refresh, so that sorting covers the full set
		// before the page slice is read.
		for (int i = 0; i < hexTypes.Count; i++)
		{
            Hex hex = (Hex)Activator.CreateInstance(hexTypes[i]);
            hexes.Add(hex);
        }

        // Orders hexes by rarity
        hexes = hexes.OrderBy(t => GetOrderValueForTalent(t)).ToList();
        
		for (int i = 0; i < HexButtons.Count; i++)
		{
            CompendiumHexButton talent_button = HexButtons[i];
            int packs_index = i + first_index;

            // Buttons past the last hex are deactivated. With 12 hexes and 5 buttons, page 2 shows
            // only two of them.
            if (packs_index >= hexTypes.Count)
			{
                talent_button.gameObject.SetActive(false);
                continue;
            }

            talent_button.gameObject.SetActive(true);

            Hex hex = hexes[packs_index];

            // Checks if the player has discovered the hex
            bool locked = !discovered_enemy_packs.Contains(hex.GetType().Name);

            // The slot index i is passed instead of the overall position, since
            // OnPortalIndexClicked indexes HexButtons. Discovery above is matched on the short
            // class name.
            talent_button.SetTalent(locked, hex, i);
        }
        
        // Selects the first slot of the new page, so the details shown belong to that page.
        OnPortalIndexClicked(0);

        RefreshPageControls();
    }

    /// <summary>
    /// Sort key: Common 1, Rare 2, Epic 4, Legendary 5, Mythic 6, and 0 for any other rarity, so
    /// those come first. OrderBy keeps the fetched order among hexes with equal keys.
    /// </summary>
    private int GetOrderValueForTalent(Hex hex)
    {
        switch (hex.Rarity)
        {
            case TalentRarity.Common:
                return 1;
            case TalentRarity.Rare:
                return 2;
            case TalentRarity.Epic:
                return 4;
            case TalentRarity.Legendary:
                return 5;
            case TalentRarity.Mythic:
                return 6;
        }

        return 0;
    }

    private void RefreshPageControls()
	{
        string page_string = localizationManager.GetLocalizedValue("General-Page");
        // Shows the 1-based page and total, for example "1/3" on the first of three pages, inside
        // the localized page text.
        PageInfo.text = string.Format(page_string, (currentPageIndex + 1).ToString() + "/" + (maximumPageIndex + 1).ToString());
        NextPageButton.interactable = currentPageIndex < maximumPageIndex;
        PreviousPageButton.interactable = currentPageIndex > 0;
    }

    public void OnNextPageClicked()
	{
        // Clamped to the valid range, so on the last page this redraws the same page instead of
        // moving past it.
        currentPageIndex = Mathf.Clamp(currentPageIndex + 1, 0, maximumPageIndex);
        RefreshDisplayedEnemyPacks();

		SelectInitiallySelectedButton();
    }

    public void OnPreviousPageClicked()
	{
        currentPageIndex = Mathf.Clamp(currentPageIndex - 1, 0, maximumPageIndex);
        RefreshDisplayedEnemyPacks();

        SelectInitiallySelectedButton();
    }
    
    private void OnPortalIndexClicked(int index)
	{
        for (int i = 0; i < HexButtons.Count; i++)
            HexButtons[i].CanvasGroup.alpha = (i == index) ? 1f : 0.5f;

        Hex hex = HexButtons[index].Hex;
        bool locked = HexButtons[index].Locked;

        if (hex == null)
            return;

        Color talent_colour = Hex.GetColorForHex(hex);

		TalentImage.sprite = hex.HexIcon;
        TalentName.color = talent_colour;
        TalentDescription.color = talent_colour;

        if (locked)
		{
            TalentName.text = "???";
            TalentDescription.text = localizationManager.GetLocalizedValue("Compendium-HexUnlock");
			TalentImage.color = new Color(0f, 0f, 0f, 0.5f);
            return;
        }

        TalentName.text = hex.Name.ToString();
        TalentImage.color = talent_colour;
        TalentDescription.text = hex.Description;
    }
}
