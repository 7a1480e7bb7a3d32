/*
 * A talent tooltip that follows CurrentlyHoveredTalent, which is assigned from outside. Each frame
 * Update first re-resolves a destroyed talent through TalentManager when DrivenByTalentManager is
 * set. It then shows and refreshes the panel while a talent is set, hides it otherwise, and
 * advances the text animator. Refresh returns early unless the talent, its purchased state or its
 * ForceStubDirty flag has changed, so text and layout are rebuilt only on change. A rebuild fills
 * name, description, rarity, colours, cost, owned count and additional-info panels, and raises the
 * gamepad position per entry.
 */
using Febucci.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TalentTooltipPanel : Panel
{
    /// <summary>
    /// Not serialized, so it holds only the runtime hover target and starts null.
    /// </summary>
    [System.NonSerialized]
    public Talent CurrentlyHoveredTalent;

    /// <summary>
    /// Refresh compares against this and previousPurchasedState to decide whether anything needs
    /// rebuilding.
    /// </summary>
    private Talent previouslyHoveredTalent = null;

    private bool previousPurchasedState;

    public bool DrivenByTalentManager = true;

    public bool ShowStatusEffects = true;

    /// <summary>
    /// Fallback count shown when the statistics have no entry under the talent's display name.
    /// </summary>
    public int Count = 0;

    public TextAnimator_TMP TextAnimator;

    public TMP_Text TalentName;
    public TMP_Text TalentDescription;
    public TMP_Text TalentRarity;

    public Image TalentIcon;
    public Image TalentIconBacking;

    public TMP_Text TalentCostText;

    public TMP_Text TalentCountText;

    public float HeightIncreasePerStatusEffect;
    public List<AdditionalInfoTooltipPanel> StatusEffectTooltipPanels = new List<AdditionalInfoTooltipPanel>();
    public bool EverShowCost = true;
    public bool EverShowCount = true;

    private RunManager runManager;
    private ColourManager colourManager;
    private TalentManager talentManager;
    private StatisticsManager statsManager;

    private Color niceRedColour;

    /// <summary>
    /// Baseline captured in Awake, so the per-entry offset is always computed from it and never
    /// accumulates.
    /// </summary>
    private Vector3 originalGamepadFixedPosition = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        originalGamepadFixedPosition = GamepadFixedPosition;

        runManager = Manager.Get<RunManager>();
        colourManager = Manager.Get<ColourManager>();
        talentManager = Manager.Get<TalentManager>();
        statsManager = Manager.Get<StatisticsManager>();

        if (colourManager != null)
        {
            niceRedColour = colourManager.GetNiceRedColour();
        }
    }

    protected override void Update()
    {
        base.Update();

        // If a talent has been destroyed, update the reference to the talent
        if (DrivenByTalentManager && CurrentlyHoveredTalent != null && CurrentlyHoveredTalent.Destroyed)
        {
            // The replacement is fetched by the destroyed talent's Index; a null result hides the
            // panel below.
            CurrentlyHoveredTalent = talentManager.GetTalentByIndex(CurrentlyHoveredTalent.Index);
        }

        if (CurrentlyHoveredTalent != null)
        {
            Show();

            Refresh();
        }
        else
        {
            Hide();
        }

        TextAnimator.Animate(Time.deltaTime);
    }

    private void Refresh()
    {
        // On the first call previouslyHoveredTalent is null, so a non-null talent always passes
        // this check.
        if (CurrentlyHoveredTalent == previouslyHoveredTalent && CurrentlyHoveredTalent.Purchased == previousPurchasedState && !CurrentlyHoveredTalent.ForceStubDirty)
        {
            return;
        }

        // Clearing the flag consumes a forced refresh, so it triggers only one rebuild.
        CurrentlyHoveredTalent.ForceStubDirty = false;

        previousPurchasedState = CurrentlyHoveredTalent.Purchased;

        this.TalentName.text = CurrentlyHoveredTalent.GetDisplayName();
        this.TalentDescription.text = CurrentlyHoveredTalent.GetDisplayDescription();
        // Ability-gain talents show a fixed "Ability" label. Talent packages show an empty rarity,
        // and every other talent shows its localized rarity.
        if (CurrentlyHoveredTalent is AbilityGainTalent)
        {
            this.TalentRarity.text = "Ability";
        }
        else
        {
            TalentRarity rarity = CurrentlyHoveredTalent.Rarity;
            string rarity_text = Manager.Get<LocalizationManager>().GetLocalizedRarity(rarity);

            if (rarity == global::TalentRarity.TalentPackage)
            {
                rarity_text = "";
            }

            this.TalentRarity.text = rarity_text;
        }

        TalentIcon.sprite = CurrentlyHoveredTalent.DisplayIcon;
        // Mythic icons stay white; all other icons, and the backing, name and rarity, take the
        // talent tint.
        TalentIcon.color = CurrentlyHoveredTalent.Rarity == global::TalentRarity.Mythic ? Color.white : CurrentlyHoveredTalent.TintColor;
        TalentIconBacking.color = CurrentlyHoveredTalent.TintColor;
        TalentName.color = CurrentlyHoveredTalent.TintColor;
        TalentRarity.color = CurrentlyHoveredTalent.TintColor;

        // The cost is hidden once the talent is purchased, for shop or crafting talents, or when
        // EverShowCost is off.
        bool should_show_cost = EverShowCost && !CurrentlyHoveredTalent.Purchased && !CurrentlyHoveredTalent.IsShopOrCraftingTalent;

        TalentCostText.gameObject.SetActive(should_show_cost);
        if (should_show_cost)
        {
            string cost_string = Manager.Get<LocalizationManager>().GetLocalizedValue("General-CostX");

            TalentCostText.text = string.Format(cost_string, CurrentlyHoveredTalent.Cost.ToString());
            // Red when the cost exceeds the remaining points, e.g. cost 4 with 3 left; otherwise
            // the talent tint.
            TalentCostText.color = CurrentlyHoveredTalent.Cost > runManager.TalentPointsRemaining ? niceRedColour : CurrentlyHoveredTalent.TintColor;
        }

        if (TalentCountText != null)
        {
            if (!EverShowCount)
            {
                TalentCountText.gameObject.SetActive(false);
            }
            else
            {
                int count = Count;
                // A statistics entry under the display name overrides Count. The count appears
                // only above 1, so 3 shows "x3" and 1 stays hidden.
                if (statsManager.TalentStatisticsByName.ContainsKey(CurrentlyHoveredTalent.DisplayName))
                {
                    count = statsManager.TalentStatisticsByName[CurrentlyHoveredTalent.DisplayName].Count;
                }
                bool should_show_count = count > 1 && EverShowCount;

                TalentCountText.text = "x" + count.ToString();
                TalentCountText.gameObject.SetActive(should_show_count);
            }
        }

        List<(string name, string description)> additional_info = CurrentlyHoveredTalent.GetAdditionalInfoDescriptors();

        if (additional_info.Count > StatusEffectTooltipPanels.Count)
        {
            Debug.LogError("Trying to show more ability status effects than there are status effects panels. Not all will be displayed.");
        }

        for (int i = 0; i < StatusEffectTooltipPanels.Count; i++)
        {
            // With ShowStatusEffects off, every panel is hidden even when entries exist.
            if (additional_info.Count > i && ShowStatusEffects)
            {
                (string name, string description) = additional_info[i];

                StatusEffectTooltipPanels[i].SetAdditionalInfo(name, description);
            }
            else
            {
                StatusEffectTooltipPanels[i].HideAdditionalInfo();
            }
        }

        // The raise uses the full entry count even when panels are hidden or too few: 3 entries at
        // 15 units give 45.
        GamepadFixedPosition = originalGamepadFixedPosition + (Vector3.up * HeightIncreasePerStatusEffect * additional_info.Count);

        // Recorded last, so the next frame's early exit compares against the talent just drawn.
        previouslyHoveredTalent = CurrentlyHoveredTalent;
    }
}
