/*
 * Fills an ability tooltip from an Ability in a single SetAbility pass, and hides the panel when
 * given null. The pass sets name, description, cost, cooldown, damage, charges, resource icon,
 * additional-info subpanels, talent point cost, tag line, potion ingredients and tint colours.
 * Awake captures the gamepad position, and each call raises the panel above that baseline by one
 * step per additional-info entry. The red "not enough points" colour is set before the final tint
 * pass, and that pass leaves it in place.
 */
using Febucci.UI;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AbilityTooltipPanel : Panel
{
    public Image AbilityIcon;
    public Image AbilityIconBacking;

    public Image ResourceIcon;
    public TMP_Text AbilityName;
    public TMP_Text AbilityDescription;

    public TMP_Text AbilityType;

    public TMP_Text AbilityCost;
    public TMP_Text AbilityCooldown;
    public TMP_Text AbilityDamage;
    public TMP_Text AbilityCharges;

    public TMP_Text AbilityTalentPointCost;

    /// <summary>
    /// Vertical distance added to GamepadFixedPosition for each additional-info entry of the shown
    /// ability.
    /// </summary>
    public float HeightIncreasePerStatusEffect;
    public PotionIconAugments PotionIconAugments;

    [Header("Tags")]
    public TMP_Text AbilityTags;
    public GameObject AbilityTagsBacking;

    [Header("Additional Info")]
    public List<AdditionalInfoTooltipPanel> StatusEffectTooltipPanels;

    /// <summary>
    /// When false, the talent point cost line is never shown, whatever the ability.
    /// </summary>
    public bool EverShowCost = true;

    /// <summary>
    /// Tags exempt from de-duplication in the tag line, so a repeated ingredient tag is listed once
    /// per occurrence.
    /// </summary>
    public List<string> IngredientTags = new List<string>()
    {
        (HerbType.Bloodthistle.ToString()),
        (HerbType.Bubblebloom.ToString()),
        (HerbType.Cinderoot.ToString()),
        (HerbType.Mageleaf.ToString()),
    };

    private RunManager runManager;
    private ColourManager colourManager;
    private ResourcesManager resourcesManager;
    private LocalizationManager locManager;

    /// <summary>
    /// Set in Awake only when a ColourManager exists; otherwise it keeps the default colour.
    /// </summary>
    private Color notEnoughTalentPointsColor;

    /// <summary>
    /// Baseline captured in Awake, so each SetAbility computes the height from it and the offset
    /// does not accumulate across calls.
    /// </summary>
    private Vector3 originalGamepadFixedPosition = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        runManager = Manager.Get<RunManager>();
        colourManager = Manager.Get<ColourManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
        locManager = Manager.Get<LocalizationManager>();

        originalGamepadFixedPosition = GamepadFixedPosition;

        if (colourManager != null)
        {
            notEnoughTalentPointsColor = colourManager.GetNiceRedColour();
        }
    }

    public void SetAbility(Ability ability, bool is_owned = false)
    {
        if (ability == null)
        {
            Hide();
            return;
        }

        Show();

        PotionIconAugments.gameObject.SetActive(false);

        this.AbilityName.text = ability.DisplayName;

        AbilityDescription.text = ability.GetDisplayDescription();

        // Cost is shown only when it is positive and the run is not a black market challenge; the
        // challenge check is skipped when there is no RunManager.
        bool show_cost = ability.EffectiveCost > 0;
        if (runManager != null)
        {
            show_cost &= !runManager.CharacterSheet.IsBlackMarketChallenge;
        }
        
        // FloorToInt rounds down, so an effective cost of 2.7 displays as 2. The same applies to
        // cooldown, damage and charges.
        AbilityCost.text = Mathf.FloorToInt(ability.EffectiveCost).ToString();
        AbilityCost.transform.parent.gameObject.SetActive(show_cost);

        AbilityCooldown.text = Mathf.FloorToInt(ability.Cooldown).ToString();
        AbilityCooldown.transform.parent.gameObject.SetActive(ability.Cooldown > 0);

        AbilityIcon.sprite = ability.Icon;
        AbilityDamage.text = Mathf.FloorToInt(ability.Damage).ToString();
        AbilityDamage.transform.parent.gameObject.SetActive(ability.Damage > 0);

        // If this ability is a potion, if the player owns this instance of the ablity, show your current charges of it, otherwise show the default value
        if (ability.IsPotionAbility && runManager != null && runManager.CharacterSheet.AbilityList.Contains(ability))
        {
            AbilityCharges.text = Mathf.FloorToInt(ability.ChargesRemaining).ToString();
            AbilityCharges.transform.parent.gameObject.SetActive(ability.ChargesRemaining > 0);
        }
        else
        {
            AbilityCharges.text = Mathf.FloorToInt(ability.EffectiveMaxCharges).ToString();
            AbilityCharges.transform.parent.gameObject.SetActive(ability.EffectiveMaxCharges > 0);
        }

        // The resource icon comes from the previously selected class's resource, not from the
        // ability, and uses the first base image of its token set.
        ResourceIcon.sprite = resourcesManager.GetResourceTokenImageSet(SaveManager.GetPreviouslySelectedClass().CharacterSheet.GetResource()).TokenStateBaseImages[0];

        List<(string name, string description)> additional_info = ability.GetAdditionalInfoDescriptors();

        // Entries beyond the panel count are logged here and then silently dropped by the loop
        // below.
        if (additional_info.Count > StatusEffectTooltipPanels.Count)
        {
            Debug.LogError("Trying to show more ability status effects than there are status effects panels. Not all will be displayed.");
        }

        // The loop walks the panels, not the entries, so every panel either gets entry i or is
        // hidden, clearing leftovers from an earlier ability.
        for (int i = 0; i < StatusEffectTooltipPanels.Count; i++)
        {
            if (additional_info.Count > i)
            {
                (string name, string description) = additional_info[i];

                StatusEffectTooltipPanels[i].SetAdditionalInfo(name, description);
            }
            else
            {
                StatusEffectTooltipPanels[i].HideAdditionalInfo();
            }
        }

        // The talent point cost is hidden for owned abilities and ultimates, or when EverShowCost
        // is off.
        bool should_show_cost = EverShowCost && !is_owned;

        should_show_cost &= !ability.IsUltimateAbility;

        AbilityTalentPointCost.gameObject.SetActive(should_show_cost);

        if (should_show_cost)
        {
            int cost = Talent.GetCost(true);

            // Free ability talents override the cost to 0, which then always counts as affordable
            // below.
            if (runManager != null && runManager.CharacterSheet.AbilityTalentsAreFree)
            {
                cost = 0;
            }

            string cost_string = Manager.Get<LocalizationManager>().GetLocalizedValue("General-CostX");

            AbilityTalentPointCost.text = string.Format(cost_string, cost.ToString());
            // Red when the cost exceeds the remaining points, e.g. cost 3 with 2 remaining;
            // otherwise the common talent colour, which the tint pass below replaces.
            AbilityTalentPointCost.color = cost > runManager.TalentPointsRemaining ? notEnoughTalentPointsColor : Talent.GetTalentColor(true, TalentRarity.Common, false);
        }

        // The tag line is only built for English; for other languages it is emptied and its
        // backing hidden.
        if (localizationManager.GetLanguage() != Language.EN)
        {
            AbilityTagsBacking.SetActive(false);
            AbilityTags.text = "";
        }
        else
        {
            string text = "";

            List<string> tags_to_add = ability.AbilityTagsToAdd;

            List<string> shown_tags = new List<string>();

            for (int i = 0; i < tags_to_add.Count; i++)
            {
                string tag = tags_to_add[i];

                // For tags [Fire, Fire, Mageleaf, Mageleaf]: i=0 adds Fire, i=1 skips it, i=2 and
                // i=3 both add Mageleaf because it is an ingredient. The result is "Fire,
                // Mageleaf, Mageleaf".
                if (!shown_tags.Contains(tag) || IngredientTags.Contains(tag))
                {
                    if (i != 0)
                    {
                        text += ", ";
                    }

                    text += tag;
                    shown_tags.Add(tag);
                }
            }

            // The backing hides when no tags were written.
            AbilityTagsBacking.SetActive(!string.IsNullOrEmpty(text));
            AbilityTags.text = text;
        }

        // The augments object was deactivated at the start of SetAbility, so it shows only for
        // potions.
        if (ability.IsPotionAbility)
        {
            // Ingredients are drawn using AbilityIcon's colour as it stands here, before the tint
            // pass further down.
            PotionIconAugments.SetIngredients(AbilityIcon.color, ability.SecondIngredient, ability.ThirdIngredient);

            PotionIconAugments.gameObject.SetActive(true);
        }

        // The height uses the full entry count, even if it exceeds the panels: 2 entries at 20
        // units raise the panel 40 above the baseline.
        GamepadFixedPosition = originalGamepadFixedPosition + (Vector3.up * HeightIncreasePerStatusEffect * additional_info.Count);

        AbilityType.text = ability.IsUltimateAbility ? locManager.GetLocalizedValue("General-Ultimate") : locManager.GetLocalizedValue("General-Ability");

        Color tint_color = ability.IsUltimateAbility ? Talent.UltimateAbilityTintColor : Talent.AbilityTintColor;

        AbilityName.color = tint_color;
        // The cost keeps the red unaffordable colour; any other cost colour is replaced by the
        // ability tint.
        if (AbilityTalentPointCost.color != notEnoughTalentPointsColor)
        {
            AbilityTalentPointCost.color = tint_color;
        }
        AbilityType.color = tint_color;
        AbilityIcon.color = tint_color;
        AbilityIconBacking.color = tint_color;
    }
}
