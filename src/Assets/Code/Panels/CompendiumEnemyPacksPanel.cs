/*
 * Lists every enemy pack type, sorted by rarity, across pages whose size is the number of buttons.
 * Show resets to the first page and fetches the pack types. RefreshDisplayedEnemyPacks then
 * creates an instance of each type, sorts them, fills the buttons for the current page, selects
 * the first slot and updates the page controls. The page buttons, and two gamepad actions in
 * Update, step the page index within 0 to maximumPageIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using System.Linq;
using System;

public class CompendiumEnemyPacksPanel : Panel
{
    public CompendiumPanel CompendiumPanel;

    public TMPro.TMP_Text ClassTalentsDescriptor;
    [Header("Page Controls")]
    public TMP_Text PageInfo;
    public Button NextPageButton;
    public Button PreviousPageButton;

    [Header("Buttons")]
    public List<CompendiumEnemyPackButton> EnemyPackButtons = new List<CompendiumEnemyPackButton>();

    [Header("Enemy Pack Info")]
    public TMP_Text TalentName;
    public Image TalentImage;
    public TMP_Text TalentDescription;

    private ResourcesManager resourcesManager;

    private int currentPageIndex;
    /// <summary>
    /// Pack types from StatisticsUtility, fetched again on each Show. Their count drives the
    /// paging.
    /// </summary>
    private List<Type> enemyPackTypes = new List<Type>();

    private const int TALENTS_PER_ROW = 5;

    public PlayerClass TargetClass => CompendiumPanel.MostRecentlyClickedClass;
    private int talentsPerPage => EnemyPackButtons.Count;
	/// <summary>
	/// Last valid page index. For example, 23 pack types over 10 buttons gives ceil(2.3) - 1 = 2,
	/// so the pages run from 0 to 2.
	/// </summary>
	private int maximumPageIndex => Mathf.CeilToInt((float)enemyPackTypes.Count / talentsPerPage) - 1;

	protected override void Awake()
	{
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();

        for (int i = 0; i < EnemyPackButtons.Count; i++)
		{
            CompendiumEnemyPackButton talent_button = EnemyPackButtons[i];

			talent_button.OnClicked.AddListener(OnPortalIndexClicked);

            int button_x = i % TALENTS_PER_ROW;
            int button_y = Mathf.FloorToInt(i / TALENTS_PER_ROW);

            Button button = talent_button.GetComponent<Button>();
            // Navigation is a struct, so this copy is edited and then assigned back to the button
            // below.
            Navigation navigation = button.navigation;

            if (button_x > 0)
                navigation.selectOnLeft = EnemyPackButtons[i - 1].GetComponent<Button>();
            if (button_x < TALENTS_PER_ROW - 1)
                if (i + 1 < EnemyPackButtons.Count)
                    navigation.selectOnRight = EnemyPackButtons[i + 1].GetComponent<Button>();

            if (button_y > 0)
                navigation.selectOnUp = EnemyPackButtons[i - TALENTS_PER_ROW].GetComponent<Button>();
            if (i < EnemyPackButtons.Count - TALENTS_PER_ROW)
                navigation.selectOnDown = EnemyPackButtons[i + TALENTS_PER_ROW].GetComponent<Button>();

            button.navigation = navigation;
        }
    }

	protected override void Update()
	{
		base.Update();

		// Gamepad page switching runs only while the panel is visible and gamepad input is
		// enabled.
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

		ClassTalentsDescriptor.text = localizationManager.GetLocalizedValue("General-Waves");

        currentPageIndex = 0;
		enemyPackTypes = StatisticsUtility.GetAllEnemyPackTypes();

		RefreshDisplayedEnemyPacks();
    }

    private void RefreshDisplayedEnemyPacks()
    {
        int first_index = currentPageIndex * talentsPerPage;
		
		List<string> discovered_enemy_packs = SaveManager.GetDiscoveredEnemyPacks();

        List<EnemyPack> enemy_packs = new List<EnemyPack>();

		// A fresh instance of every type is created on each refresh, so the whole set can be
		// sorted before the current page's slice is taken.
		for (int i = 0; i < enemyPackTypes.Count; i++)
		{
            EnemyPack enemy_pack = (EnemyPack)Activator.CreateInstance(enemyPackTypes[i]);
            enemy_packs.Add(enemy_pack);
        }

        // Orders packs by rarity
        enemy_packs = enemy_packs.OrderBy(t => GetOrderValueForTalent(t)).ToList();
        
		for (int i = 0; i < EnemyPackButtons.Count; i++)
		{
            CompendiumEnemyPackButton talent_button = EnemyPackButtons[i];
            int packs_index = i + first_index;

            // Slots past the last pack are hidden. With 23 packs and 10 buttons, the third page
            // starts at index 20 and shows only three buttons.
            if (packs_index >= enemyPackTypes.Count)
			{
                talent_button.gameObject.SetActive(false);
                continue;
            }

            talent_button.gameObject.SetActive(true);

            EnemyPack enemy_pack = enemy_packs[packs_index];

            // Checks if the player has discovered the pack
            bool locked = !discovered_enemy_packs.Contains(enemy_pack.GetType().Name);

            // The button stores its slot i rather than the pack's overall index, because the click
            // handler indexes EnemyPackButtons directly. Discovery above is matched on the short
            // class name, without namespace.
            talent_button.SetTalent(locked, enemy_pack, i);
        }
        
        // Selects the first slot of the new page, so the info area shows a pack from the page now
        // displayed.
        OnPortalIndexClicked(0);

        RefreshPageControls();
    }

    /// <summary>
    /// Sort key: Common 1, Rare 2, Epic 4, Legendary 5, Mythic 6, and 0 for any other rarity, so
    /// those sort first. OrderBy is stable, so packs with equal keys keep the order in which the
    /// types were fetched.
    /// </summary>
    private int GetOrderValueForTalent(EnemyPack enemy_pack)
    {
        switch (enemy_pack.Rarity)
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
        // Puts the 1-based page and page count into the localized page text, for example "2/3" at
        // index 1 of 3 pages.
        PageInfo.text = string.Format(page_string, (currentPageIndex + 1).ToString() + "/" + (maximumPageIndex + 1).ToString());
        NextPageButton.interactable = currentPageIndex < maximumPageIndex;
        PreviousPageButton.interactable = currentPageIndex > 0;
    }

    public void OnNextPageClicked()
	{
        // Clamped, so pressing next on the last page, or previous on the first, redraws the same
        // page.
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
        for (int i = 0; i < EnemyPackButtons.Count; i++)
            EnemyPackButtons[i].CanvasGroup.alpha = (i == index) ? 1f : 0.5f;

        EnemyPack enemy_pack = EnemyPackButtons[index].EnemyPack;
        bool locked = EnemyPackButtons[index].Locked;

        if (enemy_pack == null)
            return;

        Color talent_colour = EnemyPack.GetColorForEnemyPack(enemy_pack);

		TalentImage.sprite = enemy_pack.EnemyPackIcon;
        TalentName.color = talent_colour;
        TalentDescription.color = talent_colour;

        if (locked)
		{
            TalentName.text = "???";

            string unlock_description = localizationManager.GetLocalizedValue("Compendium-WaveUnlock");
            // Packs that report GetRequiresAdditionalPacks get a different unlock hint from the
            // general one.
            if (enemy_pack.GetRequiresAdditionalPacks)
                unlock_description = localizationManager.GetLocalizedValue("Compendium-ExtraWaveUnlock");

            TalentDescription.text = unlock_description;
			TalentImage.color = new Color(0f, 0f, 0f, 0.5f);
            return;
        }

        TalentName.text = enemy_pack.Name.ToString();
        TalentImage.color = talent_colour;
        TalentDescription.text = enemy_pack.Description;
    }
}
