/*
 * World selection screen. Show copies the current world and the world list from WorldManager, then
 * Refresh draws that world's image, name, description and artists, or a dimmed locked view with
 * its unlock requirement. Next and previous actions step through the list with wraparound, skip
 * hidden worlds and write each choice back to WorldManager. A randomize toggle is saved through
 * SaveManager and can be flipped by button, input action or the toggle itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using System;
using InControl;
using System.Linq;
using Steamworks;

public class WorldsPanel : Panel
{
    private List<World> AllWorlds = new List<World>();

    public Image WorldImage;
    public TMP_Text WorldDescription;
    public TMP_Text WorldName;
    public TMP_Text WorldArtist;
    public CanvasGroup SelectWorldButtonGroup;
    public UnityEngine.UI.Button SelectWorldButton;

    [Header("Randomize World")]
    public UnityEngine.UI.Button RandomizeWorldButton;
    public Toggle RandomizeWorldToggle;

    private WorldManager worldManager;
    private ResourcesManager resourcesManager;
    private LocalizationManager locManager;

    private World currentWorld;

    protected override void Awake()
    {
        base.Awake();

        this.worldManager = Manager.Get<WorldManager>();
        this.resourcesManager = Manager.Get<ResourcesManager>();
        this.locManager = Manager.Get<LocalizationManager>();

        this.RandomizeWorldToggle.onValueChanged.AddListener(UpdateRandomizeWorldSetting);
        this.RandomizeWorldButton.onClick.AddListener(ToggleRandomizeWorld);
    }

    /// <summary>
    /// Input is ignored while hidden. Confirm closes the panel, and the statistics tab actions are
    /// reused to cycle worlds.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (this.Hidden)
        {
            return;
        }

        if (InputManager.TalentedActionSet.Confirm.WasPressed)
        {
            this.Hide();
        }
        if (InputManager.TalentedActionSet.RandomizeWorldToggle.WasPressed)
        {
            this.ToggleRandomizeWorld();
        }
        if (InputManager.TalentedActionSet.SelectNextStatisticsTab.WasPressed)
        {
            SelectNextWorld();
        }
        if (InputManager.TalentedActionSet.SelectPreviousStatisticsTab.WasPressed)
        {
            SelectPreviousWorld();
        }
    }

    public override void Show()
    {
        base.Show();

        this.currentWorld = this.worldManager.CurrentWorld;
        this.AllWorlds = this.worldManager.AllWorlds;

        // The randomize button is only offered when more than one world is unlocked.
        this.RandomizeWorldButton.gameObject.SetActive(this.worldManager.GetAllUnlockedWorlds().Count > 1);
        this.RandomizeWorldToggle.isOn = SaveManager.GetWorldRandomized();
        this.Refresh();
    }

    private void Refresh()
    {
        this.WorldImage.sprite = this.resourcesManager.GetEnvironmentImage(this.currentWorld.Reference);
        this.SelectWorldButtonGroup.alpha = this.currentWorld.IsUnlocked ? 1 : 0.5f;
        this.SelectWorldButton.interactable = this.currentWorld.IsUnlocked;

        // A locked world still shows its image, at (white + clear) / 2 = (0.5, 0.5, 0.5, 0.5), and
        // its select button is made non-interactable with half alpha.
        if (!this.currentWorld.IsUnlocked)
        {
            this.WorldName.text = "[" + this.locManager.GetLocalizedValue("General-Locked") + "]";
            this.WorldDescription.text = this.currentWorld.UnlockRequirement;
            this.WorldArtist.text = "";
            this.WorldImage.color = (Color.white + Color.clear) / 2;
            return;
        }

        this.WorldName.text = this.currentWorld.Name;
        this.WorldDescription.text = this.currentWorld.Description;
        // "General-CreatedBy" is a localized template that takes the world's Artists as its
        // argument.
        string formattedArtists = this.locManager.GetLocalizedValue("General-CreatedBy");
        this.WorldArtist.text = string.Format(formattedArtists, this.currentWorld.Artists);
        this.WorldImage.color = Color.white;
    }

    /// <summary>
    /// Flips the toggle and then saves the new state through UpdateRandomizeWorldSetting.
    /// </summary>
    public void ToggleRandomizeWorld()
    {
        this.RandomizeWorldToggle.isOn = !this.RandomizeWorldToggle.isOn;
        this.UpdateRandomizeWorldSetting(this.RandomizeWorldToggle.isOn);
    }

    /// <summary>
    /// Saves the toggle's current isOn state and raises the UI click event with no button as its
    /// source.
    /// </summary>
    public void UpdateRandomizeWorldSetting(bool value)
    {
        SaveManager.SetWorldRandomized(this.RandomizeWorldToggle.isOn);
        this.uiManager.OnButtonClicked.Invoke(null);
    }

    /// <summary>
    /// Steps forward with wraparound; for example, with 4 worlds index 3 goes to 0. A world missing
    /// from the list gives -1, so it starts at 0.
    /// </summary>
    public void SelectNextWorld()
    {
        int index = this.AllWorlds.IndexOf(this.currentWorld);
        index++;
        if (index >= this.AllWorlds.Count)
        {
            index = 0;
        }
        World currentWorld = this.AllWorlds[index];
        // Hidden worlds are still passed to SetSelectedWorld before the recursive call steps past
        // them, so the manager ends on the first non-hidden world in that direction.
        this.worldManager.SetSelectedWorld(currentWorld.Reference);
        this.currentWorld = currentWorld;
        if (this.currentWorld.IsHidden)
        {
            this.SelectNextWorld();
            return;
        }

        this.Refresh();
    }

    public void SelectPreviousWorld()
    {
        // Steps backward with wraparound: index 0, or -1 for a world missing from the list, goes
        // to the last world.
        int index = this.AllWorlds.IndexOf(this.currentWorld);
        index--;
        if (index < 0)
        {
            index = this.AllWorlds.Count - 1;
        }
        World currentWorld = this.AllWorlds[index];
        this.worldManager.SetSelectedWorld(currentWorld.Reference);
        this.currentWorld = currentWorld;
        if (this.currentWorld.IsHidden)
        {
            this.SelectPreviousWorld();
            return;
        }

        this.Refresh();
    }
}
