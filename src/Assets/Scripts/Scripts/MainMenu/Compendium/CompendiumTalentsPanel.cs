/*
 * Lists every talent and ability available to the class chosen in CompendiumPanel, one page of
 * buttons at a time, with a detail pane for the selected entry. Show resets to the first page and
 * loads the class's type list. RefreshDisplayedTalents instantiates every type, sorts them with
 * abilities between rare and epic, and fills this page's buttons as locked or unlocked from save
 * data. It then selects the first button and updates the page controls. OnPortalIndexClicked fills
 * the detail pane, and GetOriginDescription explains where the entry is found.
 */
using Febucci.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompendiumTalentsPanel : Panel
{
    public CompendiumPanel CompendiumPanel;

    public TMP_Text ClassTalentsDescriptor;

    [Header("Page Controls")]
    public TMP_Text PageInfo;
    public Button NextPageButton;
    public Button PreviousPageButton;

    [Header("Buttons")]
    public List<CompendiumTalentButton> TalentButtons = new List<CompendiumTalentButton>();

    [Header("Talent Info")]
    public TMP_Text TalentName;
    public TextAnimator_TMP TextAnimator;
    public Image TalentImage;
    public Image IngredientImage;
    public TMP_Text TalentDescription;
    public TMP_Text OriginDescription;

    public List<AdditionalInfoTooltipPanel> AdditionalInfoTooltips = new List<AdditionalInfoTooltipPanel>();

    [Header("Ability Info")]
    public GameObject CooldownStub;
    public GameObject ResourceStub;
    public Image ResourceIcon;
    public TMP_Text CooldownText;
    public TMP_Text ResourceText;

    /// <summary>
    /// Read from CompendiumPanel on each access, so it follows whichever class was clicked last.
    /// </summary>
    public PlayerClass TargetClass { get { return CompendiumPanel.MostRecentlyClickedClass; } }

    /// <summary>
    /// All talent and ability types for the target class, loaded in Show; its count drives the
    /// paging.
    /// </summary>
    List<Type> talentAndAbilityTypes = new List<Type>();

    ResourcesManager resourcesManager;
    Charges chargesResource;

    /// <summary>
    /// Zero-based page, clamped to 0..maximumPageIndex by the page handlers.
    /// </summary>
    int currentPageIndex;
    /// <summary>
    /// Page size equals the number of buttons.
    /// </summary>
    int talentsPerPage { get { return TalentButtons.Count; } }
    int maximumPageIndex
    {
        get
        {
            // Number of pages minus one: 23 types over 10 buttons gives ceil(2.3) - 1 = 2, shown
            // as pages 1/3 to 3/3.
            return Mathf.CeilToInt(talentAndAbilityTypes.Count / (float)talentsPerPage) - 1;
        }
    }

    const int TALENTS_PER_ROW = 5;

    protected override void Awake()
    {
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();

        // A standalone Charges instance used only as the key for the charges token image in the
        // detail pane.
        chargesResource = new Charges();

        // Same grid navigation as the portals panel, five buttons per row, with clicks routed to
        // OnPortalIndexClicked.
        for (int i = 0; i < TalentButtons.Count; i++)
        {
            CompendiumTalentButton talentButton = TalentButtons[i];
            talentButton.OnClicked.AddListener(OnPortalIndexClicked);

            int horizontalIndex = i % TALENTS_PER_ROW;
            int verticalIndex = Mathf.FloorToInt(i / TALENTS_PER_ROW);

            var button = talentButton.GetComponent<Button>();
            var buttonNavigation = button.navigation;
            if (horizontalIndex > 0)
            {
                buttonNavigation.selectOnLeft = TalentButtons[i - 1].GetComponent<Button>();
            }

            if (horizontalIndex < TALENTS_PER_ROW - 1 && (i + 1) < TalentButtons.Count)
            {
                buttonNavigation.selectOnRight = TalentButtons[i + 1].GetComponent<Button>();
            }

            if (verticalIndex > 0)
            {
                buttonNavigation.selectOnUp = TalentButtons[i - TALENTS_PER_ROW].GetComponent<Button>();
            }

            if (i < TalentButtons.Count - TALENTS_PER_ROW)
            {
                buttonNavigation.selectOnDown = TalentButtons[i + TALENTS_PER_ROW].GetComponent<Button>();
            }

            button.navigation = buttonNavigation;
        }
    }

    protected override void Update()
    {
        base.Update();

        // The text animator is advanced before the Hidden check, so it keeps running while the
        // panel is hidden.
        TextAnimator.Animate(Time.deltaTime);

        if(Hidden == true)
        {
            return;
        }

        // Mastery up and down change page only when gamepad input is enabled; otherwise only the
        // page buttons do.
        if(InputManager.GamepadInputEnabled == false)
        {
            return;
        }

        if (InputManager.TalentedActionSet.MasteryUp.WasPressed)
        {
            OnNextPageClicked();
        }

        if (InputManager.TalentedActionSet.MasteryDown.WasPressed)
        {
            OnPreviousPageClicked();
        }
    }


    public override void Show()
    {
        base.Show();

        string template = localizationManager.GetLocalizedValue("General-XTalents");
        ClassTalentsDescriptor.text = string.Format(template, TargetClass.DisplayName);

        // Runs before RefreshDisplayedTalents reads the class's discovered talents from save data.
        TargetClass.EnsureTraitDiscovery();

        currentPageIndex = 0;

        // The list is fetched on every Show, so switching class replaces it.
        talentAndAbilityTypes = StatisticsUtility.GetAllTalentAndAbilityTypesForClass(TargetClass);

        RefreshDisplayedTalents();
    }

    void RefreshDisplayedTalents()
    {
        // First list index for this page: page index 2 with 10 buttons starts at 20.
        int startIndex = currentPageIndex * talentsPerPage;
        List<string> discoveredTypes = SaveManager.GetDiscoveredTalentForClass(TargetClass);

        List<Talent> talentsToShow = new List<Talent>();
        bool foundFirstCore = false;
        bool foundSecondCore = false;

        // Tracks, for each potion ability type, the herb to give its next occurrence. It is filled
        // only for the alchemist, starting each type at Bloodthistle.
        Dictionary<Type, HerbType> potionAbilityTypes = new Dictionary<Type, HerbType>();
        List<Type> allPotionAbilityTypes = StatisticsUtility.PotionAbilityTypes;
        if (TargetClass is AlchemistClass)
        {
            for (int c = 0; c < allPotionAbilityTypes.Count; c++)
            {
                potionAbilityTypes.Add(allPotionAbilityTypes[c], HerbType.Bloodthistle);
            }
        }

        // Every type is instantiated on every refresh, not just this page's, because the whole
        // list is sorted before a page is sliced from it.
        for (int i = 0; i < talentAndAbilityTypes.Count; i++)
        {
            Type type = talentAndAbilityTypes[i];

            object derperDerp = Activator.CreateInstance(type);
            Talent talent;
            // Abilities are wrapped in an AbilityGainTalent so the buttons and the detail pane
            // handle them as talents.
            if (derperDerp is Ability)
            {
                Ability tempAbility = derperDerp as Ability;

                if(allPotionAbilityTypes.Contains(type))
                {
                    // Successive occurrences of the same potion ability get successive herbs: the
                    // first gets Bloodthistle, the next the following HerbType value, and so on.
                    // Each entry therefore carries a different second ingredient.
                    tempAbility.SecondIngredient = potionAbilityTypes[type];
                    potionAbilityTypes[type] = (HerbType)((int)potionAbilityTypes[type] + 1);
                }

                var abilityGainTalent = Activator.CreateInstance<AbilityGainTalent>();
                abilityGainTalent.AbilityToGain = tempAbility;
                talent = abilityGainTalent as Talent;
            }
            else
            {
                talent = (Talent)derperDerp;

                // In list order, the first AbilityUpgradeATalent is bound to the first core
                // ability and every later one to the second. AbilityUpgradeBTalent follows the
                // same rule with its own flag. The core abilities are the first two choices of the
                // class's first trait block.
                if(talent is AbilityUpgradeATalent upgradeATalent)
                {
                    upgradeATalent.AbilityOverride = (foundFirstCore ? GetSecondCoreAbility() : GetFirstCoreAbility());
                    foundFirstCore = true;
                }

                if (talent is AbilityUpgradeBTalent upgradeBTalent)
                {
                    upgradeBTalent.AbilityOverride = (foundSecondCore ? GetSecondCoreAbility() : GetFirstCoreAbility());
                    foundSecondCore = true;
                }
            }
            talentsToShow.Add(talent);
        }

        // OrderBy is stable, so talents with equal order values keep their list order.
        talentsToShow = talentsToShow.OrderBy((t) => GetOrderValueForTalent(t)).ToList();

        for (int i = 0; i < TalentButtons.Count; i++)
        {
            CompendiumTalentButton talentButton = TalentButtons[i];

            int talentIndex = i + startIndex;
            // The last page can be short; buttons past the end are deactivated and reactivated on
            // pages that need them.
            if(talentIndex >= talentAndAbilityTypes.Count)
            {
                talentButton.gameObject.SetActive(false);
                continue;
            }

            talentButton.gameObject.SetActive(true);
            // The button reads its talent from the sorted list, but i, not the list index, becomes
            // the button's index for click handling.
            Talent talent = talentsToShow[talentIndex];
            talent.Initialise(-1);

            if(talent is AbilityGainTalent ability_gain_talent)
            {
                if(allPotionAbilityTypes.Contains(ability_gain_talent.AbilityToGain.GetType()))
                {
                    // Potion abilities are discovered per herb pairing, keyed as full type name,
                    // underscore, herb name.
                    string potionAbilityTypeKey = ability_gain_talent.AbilityToGain.GetType()?.ToString() + "_" + ability_gain_talent.AbilityToGain.SecondIngredient.ToString();
                    if (discoveredTypes.Contains(potionAbilityTypeKey))
                    {
                        talentButton.SetTalent(false, talent, i);
                    }
                    else
                    {
                        talentButton.SetTalent(true, talent, i);
                    }
                }
                else
                {
                    if (discoveredTypes.Contains(ability_gain_talent.AbilityToGain.GetType().ToString()))
                    {
                        talentButton.SetTalent(false, talent, i);
                    }
                    else
                    {
                        talentButton.SetTalent(true, talent, i);
                    }
                }
            }
            else
            {
                Type talentType = talent.GetType();
                string typeString = talentType.ToString();

                // Upgrade talents are discovered per class, so their key adds the class
                // ReferenceName. The check is on the exact type, not on subclasses.
                if(talentType == typeof(AbilityUpgradeATalent) || talentType == typeof(AbilityUpgradeBTalent))
                {
                    typeString += "_" + TargetClass.ReferenceName;
                }

                if (discoveredTypes.Contains(typeString) == false)
                {
                    talentButton.SetTalent(true, talent, i);
                }
                else
                {
                    talentButton.SetTalent(false, talent, i);
                }
            }
        }
        // Each refresh, including a page change, selects the first button on the page.
        OnPortalIndexClicked(0);

        RefreshPageControls();
    }

    /// <summary>
    /// Returns null and logs an error when the first choice of the first trait block is not an
    /// ability-gain talent.
    /// </summary>
    Ability GetFirstCoreAbility()
    {
        var talentOne = TargetClass.ClassTraitBlocks[0].GetChoiceTalents[0];
        if(!(talentOne is AbilityGainTalent abilityGainTalentOne))
        {
            UnityEngine.Debug.LogError("Trying to get upgrades for a talent that doesn't give an ability.");
            return null;
        }
        return abilityGainTalentOne.AbilityToGain;
    }

    /// <summary>
    /// Same as GetFirstCoreAbility, but for the second choice of the first trait block.
    /// </summary>
    Ability GetSecondCoreAbility()
    {
        var talentTwo = TargetClass.ClassTraitBlocks[0].GetChoiceTalents[1];
        if (!(talentTwo is AbilityGainTalent abilityGainTalentTwo))
        {
            UnityEngine.Debug.LogError("Trying to get upgrades for a talent that doesn't give an ability.");
            return null;
        }
        return abilityGainTalentTwo.AbilityToGain;
    }

    /// <summary>
    /// Sort key: Common 1, Rare 2, abilities 3, Epic 4, Legendary 5, Mythic 6. Any other rarity
    /// gets 0 and sorts first. Ability talents are checked before rarity, so their rarity does not
    /// affect the order.
    /// </summary>
    int GetOrderValueForTalent(Talent talent)
    {
        if(talent.IsAbilityTalent)
        {
            return 3;
        }

        switch (talent.Rarity)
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

    void RefreshPageControls()
    {
        var pageTemplate = localizationManager.GetLocalizedValue("General-Page");
        // Shown one-based, for example 2/3 on page index 1 of three pages.
        var pageText = ((currentPageIndex + 1).ToString() + "/" + (maximumPageIndex + 1).ToString());
        PageInfo.text = string.Format(pageTemplate, pageText);

        // The page buttons are disabled at either end, matching the clamping in the page handlers.
        NextPageButton.interactable = currentPageIndex < maximumPageIndex;
        PreviousPageButton.interactable = currentPageIndex > 0;
    }


    public void OnNextPageClicked()
    {
        currentPageIndex = Mathf.Clamp(currentPageIndex + 1, 0, maximumPageIndex);
        RefreshDisplayedTalents();
        SelectInitiallySelectedButton();
    }

    public void OnPreviousPageClicked()
    {
        currentPageIndex = Mathf.Clamp(currentPageIndex -1, 0, maximumPageIndex);
        RefreshDisplayedTalents();
        SelectInitiallySelectedButton();
    }


    void OnPortalIndexClicked(int index)
    {
        // The selected button is shown at full alpha and the rest at half.
        for (int i = 0; i < TalentButtons.Count; i++)
        {
            TalentButtons[i].CanvasGroup.alpha = (i == index) ? 1f : 0.5f;
        }

        var talent = TalentButtons[index].Talent;
        var locked = TalentButtons[index].Locked;
        // A button without a talent stops here, after the highlight has already changed.
        if (talent == null)
        {
            return;
        }

        TalentImage.sprite = talent.DisplayIcon;

        TalentName.color = talent.TintColor;
        TalentDescription.color = talent.TintColor;

        AbilityGainTalent ability_gain_talent = talent as AbilityGainTalent;
        bool isAbility = ability_gain_talent != null;
        
        CooldownStub.SetActive(isAbility && !locked);
        ResourceStub.SetActive(isAbility && !locked);

        // For abilities, the ability's own descriptors replace the talent's.
        List<(string, string)> tooltips = talent.GetAdditionalInfoDescriptors();
        if (isAbility)
        {
            var ability = ability_gain_talent.AbilityToGain;
            tooltips = ability.GetAdditionalInfoDescriptors();

            CooldownText.text = ability.Cooldown.ToString();

            // Charge-based abilities show their charge count with the charges token. Otherwise the
            // cost is shown with the class's resource token, and a cost of zero or less hides the
            // resource row.
            if(ability.EffectiveMaxCharges > 0)
            {
                ResourceText.text = ability.EffectiveMaxCharges.ToString();
                ResourceIcon.sprite = resourcesManager.GetResourceTokenImageSet(chargesResource).TokenStateBaseImages[0];
            }
            else
            {
                if(ability.EffectiveCost <= 0)
                {
                    //Hide the thing entirely, because useless.
                    ResourceStub.SetActive(false);
                }
                ResourceText.text = ability.EffectiveCost.ToString();
                ResourceIcon.sprite = resourcesManager.GetResourceTokenImageSet(TargetClass.CharacterSheet.GetResource()).TokenStateBaseImages[0];
            }
        }

        // Descriptors fill the tooltip slots in order. Spare slots are hidden, and descriptors
        // beyond the slot count are not shown.
        for(int i = 0; i < AdditionalInfoTooltips.Count; i++)
        {
            if(tooltips.Count > i)
            {
                var tooltip = tooltips[i];
                AdditionalInfoTooltips[i].SetAdditionalInfo(tooltip.Item1, tooltip.Item2);
            }
            else
            {
                AdditionalInfoTooltips[i].HideAdditionalInfo();
            }
        }

        if (locked == false)
        {
            if (talent is AbilityGainTalent ability_gain_talent2 && (ability_gain_talent2.AbilityToGain.SecondIngredient != HerbType.Length))
            {
                IngredientImage.gameObject.SetActive(true);
                IngredientImage.sprite = resourcesManager.GetIngredientIcon(ability_gain_talent2.AbilityToGain.SecondIngredient.ToString() + "Small");
            }
            else
            {
                IngredientImage.gameObject.SetActive(false);
            }
        }
        else
        {
            IngredientImage.gameObject.SetActive(false);
        }

        // Locked entries hide the name and show an unlock hint, chosen by whether the talent is an
        // ability talent.
        if (locked)
        {
            TalentName.text = "???";
            if(talent.IsAbilityTalent)
            {
                TalentDescription.text = localizationManager.GetLocalizedValue("Compendium-AbilityUnlock");
            }
            else
            {
                TalentDescription.text = localizationManager.GetLocalizedValue("Compendium-TalentUnlock");
            }
            TalentImage.color = new Color(0f, 0f, 0f, 0.5f);
        }
        else
        {
            TalentName.text = talent.GetDisplayName();
            TalentImage.color = talent.Rarity == TalentRarity.Mythic ? Color.white : talent.TintColor;
            IngredientImage.color = talent.TintColor;

            TalentDescription.text = talent.GetDisplayDescription();
        }

        OriginDescription.text = GetOriginDescription(talent);
    }

    /// <summary>
    /// Checks sources in a fixed order and returns the first match: the class trait blocks, then
    /// each talent package's rare talents, epic talents and abilities. After that come herb-crafted
    /// abilities, ultimates and clan reward lists, with the standard run as the fallback. Trait
    /// block and package matches compare simple type Name.
    /// </summary>
    string GetOriginDescription(Talent talent)
    {
        var blocks = TargetClass.ClassTraitBlocks;
        for(int i = 0; i < blocks.Count; i++)
        {
            if(blocks[i].Choices.Where((t) => t.Name == talent.GetType().Name).FirstOrDefault() != null)
            {
                return localizationManager.GetLocalizedValue("Compendium-AppearsInCore");
            }
        }

        var packages = TargetClass.GetAllTalentPackages();
        for(int i = 0; i < packages.Count; i++)
        {
            TalentPackage package = packages[i];
            string template = localizationManager.GetLocalizedValue("Compendium-AppearsInPackage");
            // The package text is built on each pass, before it is known whether this package
            // matches.
            string packageResult = string.Format(template, package.DisplayName);
            var rarePackageType = package.RareTalentTypes.Where((t) => t.Name == talent.GetType().Name).FirstOrDefault();
            if(rarePackageType != null)
            {
                return packageResult;
            }

            var epicPackageType = package.EpicTalentTypes.Where((t) => t.Name == talent.GetType().Name).FirstOrDefault();
            if (epicPackageType != null)
            {
                return packageResult;
            }
            
            if(talent is AbilityGainTalent ability_gain_talent)
            {
                var packageAbilityType = package.AbilityTypes.Where((t) => t.Name == ability_gain_talent.AbilityToGain.GetType().Name).FirstOrDefault();
                if (packageAbilityType != null)
                {
                    return packageResult;
                }
            }
        }

        // An ability with a second ingredient is described by both herbs, GetFirstHerbType and
        // SecondIngredient, each localized by herb name.
        if(talent is AbilityGainTalent ability_gain_talent2)
        {
            if(ability_gain_talent2.AbilityToGain.SecondIngredient != HerbType.Length)
            {
                Ability ability = ability_gain_talent2.AbilityToGain;
                string template = localizationManager.GetLocalizedValue("Compendium-CraftedUsing");
                var firstHerb = localizationManager.GetLocalizedValue("General-Herb-" + ability.GetFirstHerbType().ToString());

                var secondHerb = localizationManager.GetLocalizedValue("General-Herb-" + ability.SecondIngredient.ToString());
                return string.Format(template, firstHerb, secondHerb);
            }
            else if(ability_gain_talent2.AbilityToGain.IsUltimateAbility)
            {
                return localizationManager.GetLocalizedValue("Compendium-AppearsInClan");
            }
        }

        var talentType = talent.GetType();

        // Clan rewards are matched on the exact talent type.
        if(SpiritClan.AllRewardTypes.Contains(talentType) || BoneClan.AllRewardTypes.Contains(talentType) || BloodClan.AllRewardTypes.Contains(talentType))
        {
            return localizationManager.GetLocalizedValue("Compendium-AppearsInClan");
        }

        return localizationManager.GetLocalizedValue("Compendium-AppearsInStandardRun");
    }
}
