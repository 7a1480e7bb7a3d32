/*
 * Shows the elite traits in a grid of buttons, where button i stands for the EliteTraitType whose
 * underlying value is i. Awake wires each button's click and its gamepad navigation once. Show
 * reads the discovered trait names from the save data, locks or unlocks each button and selects
 * the first one. Selecting a button dims the others and fills the info area with the trait's name,
 * a recoloured preview object with effects specific to the trait, and a localized description.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

public class CompendiumElitesPanel : Panel
{
    [Header("Elite Info")]
    public TMP_Text EliteName;
    public Image EliteImage;
    public WorldObject EliteWorldObject;
    public TMP_Text EliteDescription;

    [Header("Buttons")]
    public List<CompendiumEliteButton> EliteButtons = new List<CompendiumEliteButton>();

    /// <summary>
    /// Number of columns in the button grid, used to work out each button's row and column for
    /// navigation.
    /// </summary>
    private const int ELITTES_PER_ROW = 3;

    protected override void Awake()
	{
        base.Awake();

        for (int i = 0; i < EliteButtons.Count; i++)
		{
            CompendiumEliteButton elite_button = EliteButtons[i];

            elite_button.OnClicked.AddListener(OnEnemyIndexClicked);

            // With three per row, button 4 sits in column 1 of row 1. Its left neighbour is 3, its
            // up neighbour is 1, and its down neighbour is 7 when 4 < Count - 3.
            int button_x = i % ELITTES_PER_ROW;
            int button_y = Mathf.FloorToInt(i / ELITTES_PER_ROW);

            Button button = elite_button.GetComponent<Button>();
            // Navigation is a struct, so a copy is edited here and assigned back to the button at
            // the end of the loop.
            Navigation navigation = button.navigation;

            if (button_x > 0)
                navigation.selectOnLeft = EliteButtons[i - 1].GetComponent<Button>();
            if (button_x < ELITTES_PER_ROW - 1)
                if (i + 1 < EliteButtons.Count)
                    navigation.selectOnRight = EliteButtons[i + 1].GetComponent<Button>();

            if (button_y > 0)
                navigation.selectOnUp = EliteButtons[i - ELITTES_PER_ROW].GetComponent<Button>();
            if (i < EliteButtons.Count - ELITTES_PER_ROW)
                navigation.selectOnDown = EliteButtons[i + ELITTES_PER_ROW].GetComponent<Button>();

            button.navigation = navigation;
        }
    }

    public override void Show()
    {
        base.Show();

        List<string> discovered_elite_types = SaveManager.GetDiscoveredElites();

        for (int i = 0; i < EliteButtons.Count; i++)
		{
            CompendiumEliteButton elite_button = EliteButtons[i];
            EliteTraitType elite_type = (EliteTraitType)i;

            // Traits are stored by enum name, so a trait counts as discovered only if its
            // ToString() text appears in the saved list.
            if (!discovered_elite_types.Contains(elite_type.ToString()))
                elite_button.SetElite(true, elite_type, i);
            else
                elite_button.SetElite(false, elite_type, i);
        }

        OnEnemyIndexClicked(0);
    }

    private void OnEnemyIndexClicked(int index)
	{
        for (int i = 0; i < EliteButtons.Count; i++)
            EliteButtons[i].CanvasGroup.alpha = (i == index) ? 1f : 0.5f;

        EliteTraitType elite_type = (EliteTraitType)index;
        bool locked = EliteButtons[index].Locked;

        if (locked)
		{
            EliteName.text = "???";
            EliteDescription.text = localizationManager.GetLocalizedValue("Compendium-EliteUnlock");
            EliteImage.color = new Color(0f, 0f, 0f, 0.5f);
            EliteWorldObject.SetColor(Color.black);
            EliteWorldObject.SetHologramEffectEnabledState(false);
            EliteWorldObject.SetShineEffectEnabledState(false);
            EliteWorldObject.SetGhostEffectEnabledState(false);
            return;
        }

        EliteName.text = localizationManager.GetLocalizedValue("EliteTrait-" + elite_type.ToString() + "-Name");
        EliteImage.color = Color.white;
        // The colour is looked up by trait, so every trait that can be unlocked needs an entry in
        // EnemyUnit.EliteTraitColours.
        EliteWorldObject.ApplyRecolour(EnemyUnit.EliteTraitColours[elite_type]);

        // Each of these three effects is switched on only for its own trait, so at most one is
        // active at a time. The locked branch above switches all three off.
        EliteWorldObject.SetHologramEffectEnabledState(elite_type == EliteTraitType.Chromatic);
        EliteWorldObject.SetShineEffectEnabledState(elite_type == EliteTraitType.Metallic);
        EliteWorldObject.SetGhostEffectEnabledState(elite_type == EliteTraitType.Spectral);

        EliteDescription.text = GetEliteDescription(elite_type);
    }

    private string GetEliteDescription(EliteTraitType elite_type)
	{
        string unformatted_description = localizationManager.GetLocalizedValue("EliteTrait-" + elite_type.ToString() + "-Description");

        // Each case fills the placeholders in the localized text with fixed values, in the order
        // given. Spectral, Restorative and any trait not listed return the text unformatted.
        switch (elite_type)
		{
            case EliteTraitType.Speedy:
                return string.Format(unformatted_description, 35f);
            case EliteTraitType.Gigantic:
                return string.Format(unformatted_description, 5, 50f, 25f);
            case EliteTraitType.Infested:
                return string.Format(unformatted_description, 25f, 10f);
            case EliteTraitType.Blessed:
                return string.Format(unformatted_description, 25f);
            case EliteTraitType.Defiant:
                return string.Format(unformatted_description, 25f);
            case EliteTraitType.Spectral:
                return unformatted_description;
            case EliteTraitType.Metallic:
                return string.Format(unformatted_description, 25f, 25f, 25f);
            case EliteTraitType.Chromatic:
                return string.Format(unformatted_description, 50f, 25f, 20f);
            case EliteTraitType.Restorative:
                return unformatted_description;
        }

        return unformatted_description;
    }
}
