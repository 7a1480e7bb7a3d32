/*
 * Shows the elite traits as tiles in a fixed sorted order, with a detail area for the selected
 * trait. Show maps each tile position to the sorted trait list and locks traits whose names the
 * save has not discovered. It then selects the first tile. Selecting a tile dims every other tile
 * and fills the detail area from its trait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CompendiumElitesPanel : Panel
{
    [Header("Buttons")]
    public List<CompendiumEliteButton> EliteButtons = new();

    [Header("Elite Info")]
    public TMP_Text EliteName;
    public Image EliteImage;
    public TMP_Text EliteDescription;

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i < EliteButtons.Count; i++)
        {
            var button = EliteButtons[i];
            button.OnClicked.AddListener(OnEnemyIndexClicked);
        }
    }

    public override void Show()
    {
        base.Show();

        var discovered_elites = SaveManager.GetDiscoveredElites();

        // Tile i always shows the i-th trait of this list, so tile order and button indices both
        // follow it.
        var ordered_elite_types =  EliteTraitTypeExtension.SORTED_LIST;

        for(int i = 0; i < EliteButtons.Count; i++)
        {
            var elite_trait = ordered_elite_types[i];
            var button = EliteButtons[i];
            if (!discovered_elites.Contains(elite_trait.ToString()))
            {
                button.SetElite(true, elite_trait, i);
            }
            else
            {
                button.SetElite(false, elite_trait, i);
            }
        }

        OnEnemyIndexClicked(0);
    }

    void OnEnemyIndexClicked(int index)
    {
        for(int i = 0; i < EliteButtons.Count; i++)
        {
            // Only the selected tile keeps full alpha.
            EliteButtons[i].CanvasGroup.alpha = i == index ? 1 : 0.5f;
        }

        var elite = EliteButtons[index].EliteTrait;
        var locked = EliteButtons[index].Locked;

        EliteImage.sprite = Manager.Get<ResourcesManager>().GetEliteIcon(elite.ToString());

        // The trait colour is applied even when the trait is locked. A locked entry therefore
        // still shows its colour, but not its name or description.
        EliteName.color = EnemyUnit.EliteTraitColours[elite];
        EliteDescription.color = EnemyUnit.EliteTraitColours[elite];

        if (locked)
        {
            EliteName.text = "???";
            EliteImage.color = new Color(0, 0, 0, 0.5f);
            EliteDescription.text = Loc.GetLocalizedValue("Compendium-EliteUnlock");
        }
        else
        {
            EliteName.text = elite.GetName();
            EliteDescription.text = elite.GetDescription();
            EliteImage.color = Color.white;
        }
    }
}
