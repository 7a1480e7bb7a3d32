/*
 * Fills a relic tooltip through Refresh and hides the panel when given null. The icon and the
 * relic colour on name, rarity and icon are set for every relic. A locked relic shows a localized
 * locked name and an unlock hint, with the rarity and negative line hidden and the positive
 * backing disabled. An unlocked relic restores all of these and shows its name, rarity, a green
 * positive and a red negative description. Each branch sets every element the other changes, so
 * one panel can switch between locked and unlocked relics.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RelicTooltipPanel : Panel
{
    public TMP_Text NameText;
    public TMP_Text RarityText;

    public Image PositiveDescriptionBacking;
    public TMP_Text PositiveDescriptionText;

    public Image NegativeDescriptionBacking;
    public TMP_Text NegativeDescriptionText;

    public Image IconBacking;
    public Image IconImage;

    private ColourManager colourManager;
    private LocalizationManager locManager;

    protected override void Awake()
    {
        base.Awake();

        colourManager = Manager.Get<ColourManager>();
        locManager = Manager.Get<LocalizationManager>();
    }

    public void Refresh(Relic relic)
    {
        if (relic == null)
        {
            Hide();
            return;
        }

        Show();

        IconImage.sprite = relic.GetIcon();

        Color relic_color = Relic.GetColorForRelic(relic);

        this.NameText.color = relic_color;
        this.RarityText.color = relic_color;
        this.IconBacking.color = relic_color;
        this.IconImage.color = relic_color;

        if (!relic.GetIsUnlocked())
        {
            NameText.text = locManager.GetLocalizedValue("General-Locked");

            this.RarityText.gameObject.SetActive(false);

            NegativeDescriptionBacking.gameObject.SetActive(false);

            PositiveDescriptionBacking.enabled = false;
            // The localized template is filled with the wave survival requirement and the class
            // display name, in that order, and drawn in plain white.
            PositiveDescriptionText.text = string.Format(locManager.GetLocalizedValue("General-RelicUnlock"), relic.WaveSurvivalRequirement, relic.PlayerClass.DisplayName);

            PositiveDescriptionText.color = Color.white;

            return;
        }

        NameText.text = relic.Name;
        IconImage.sprite = relic.GetIcon();

        this.RarityText.gameObject.SetActive(true);
        this.RarityText.text = locManager.GetLocalizedRarity(relic.Rarity);

        PositiveDescriptionBacking.enabled = true;
        PositiveDescriptionText.text = relic.PositiveDescription;
        PositiveDescriptionText.color = colourManager.GetNiceGreenColour();

        NegativeDescriptionBacking.gameObject.SetActive(true);
        NegativeDescriptionText.text = relic.NegativeDescription;
        NegativeDescriptionText.color = colourManager.GetNiceRedColour();
    }
}
