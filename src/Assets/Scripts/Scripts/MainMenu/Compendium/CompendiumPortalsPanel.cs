/*
 * Shows a grid of every portal type with a detail pane for the selected one. Awake wires each
 * button's click to OnPortalIndexClicked and builds gamepad navigation for a grid of five per row.
 * Show then binds one portal instance to each button, marking it locked unless the save data lists
 * its type as discovered, and selects the first cell. Selecting a cell fills the pane with the
 * portal's name, its description and which player classes it can appear for.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompendiumPortalsPanel : Panel
{
    [Header("Elite Info")]
    public TMP_Text PortalName;
    public Image PortalImage;
    public TMP_Text PortalDescription;
    public TMP_Text AppearsForDescription;

    [Header("Buttons")]
    public List<CompendiumPortalButton> PortalButtons = new List<CompendiumPortalButton>();

    /// <summary>
    /// Column count used to turn a button's list index into a grid row and column.
    /// </summary>
    const int PORTALS_PER_ROW = 5;

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i < PortalButtons.Count; i++)
        {
            CompendiumPortalButton portalButton = PortalButtons[i];
            portalButton.OnClicked.AddListener(OnPortalIndexClicked);

            // With 12 buttons, index 7 is column 2 of row 1: left goes to 6, right to 8 and up to
            // 2. It gets no down link because 7 is not below 12 - 5, while index 6 links down to
            // 11. The last column never links right, and a partial last row stops its right links
            // at the final button.
            int horizontalIndex = i % PORTALS_PER_ROW;
            int verticalIndex = Mathf.FloorToInt(i / PORTALS_PER_ROW);

            var button = portalButton.GetComponent<Button>();
            var buttonNavigation = button.navigation;
            if (horizontalIndex > 0)
            {
                buttonNavigation.selectOnLeft = PortalButtons[i - 1].GetComponent<Button>();
            }

            if (horizontalIndex < PORTALS_PER_ROW - 1 && (i + 1) < PortalButtons.Count)
            {
                buttonNavigation.selectOnRight = PortalButtons[i + 1].GetComponent<Button>();
            }

            if(verticalIndex > 0)
            {
                buttonNavigation.selectOnUp = PortalButtons[i - PORTALS_PER_ROW].GetComponent<Button>();
            }

            if ( i < PortalButtons.Count - PORTALS_PER_ROW)
            {
                buttonNavigation.selectOnDown = PortalButtons[i + PORTALS_PER_ROW].GetComponent<Button>();
            }

            button.navigation = buttonNavigation;
        }
    }

    public override void Show()
    {
        base.Show();

        var unlockedPortals = SaveManager.GetDiscoveredPortals();
        var allPortalTypes = StatisticsUtility.GetAllPortalTypes();

        for (int i = 0; i < PortalButtons.Count; i++)
        {
            CompendiumPortalButton portalButton = PortalButtons[i];

            // Buttons beyond the number of portal types are deactivated, so the grid can hold
            // spare cells.
            if(i >= allPortalTypes.Count)
            {
                portalButton.gameObject.SetActive(false);
                continue;
            }

            System.Type portalType = allPortalTypes[i];
            // Each portal type is instantiated so its name, tint and descriptions can be read.
            // Discovery is matched on the full type name string.
            PortalTalent portal = (PortalTalent)System.Activator.CreateInstance(portalType);
            if (unlockedPortals.Contains(portal.GetType().ToString()) == false)
            {
                portalButton.SetCurse(true, portal, i);
            }
            else
            {
                portalButton.SetCurse(false, portal, i);
            }
        }
        // Opening the panel always shows the first cell's details.
        OnPortalIndexClicked(0);
    }

    void OnPortalIndexClicked(int index)
    {
        for (int i = 0; i < PortalButtons.Count; i++)
        {
            PortalButtons[i].CanvasGroup.alpha = (i == index) ? 1f : 0.5f;
        }

        var portal = PortalButtons[index].Portal;
        var locked = PortalButtons[index].Locked;
        // Every cell except the chosen one has already been dimmed, so a cell with no portal still
        // moves the highlight.
        if (portal == null)
        {
            return;
        }

        PortalName.color = portal.TintColor;
        PortalDescription.color = portal.TintColor;

        if (locked)
        {
            PortalName.text = "???";
            PortalDescription.text = localizationManager.GetLocalizedValue("Compendium-PortalUnlock");
            PortalImage.color = new Color(0f, 0f, 0f, 0.5f);
        }
        else
        {
            PortalName.text = portal.GetDisplayName();
            PortalImage.color = Color.white;
            PortalDescription.text = portal.GetDisplayDescription();
        }

        var allClasses = PlayerClass.Classes;
        var foundClasses = new List<PlayerClass>();
        for(int i = 0; i < allClasses.Count; i++)
        {
            PlayerClass currentClass = allClasses[i];
            // Class portal lists are matched by simple type Name, not full name.
            var portalType = currentClass.PortalTypes.Where((type) => type.Name == portal.GetType().Name).FirstOrDefault();
            if (portalType != null)
            {
                foundClasses.Add(currentClass);
            }
        }

        // A portal listed for every class gets the generic text. One, two or three classes are
        // named through matching templates, and any other count leaves the previous selection's
        // text in place.
        if(allClasses.Count == foundClasses.Count)
        {
            AppearsForDescription.text = localizationManager.GetLocalizedValue("Compendium-PortalAppearAll");
        }
        else if(foundClasses.Count == 1)
        {
            var template = localizationManager.GetLocalizedValue("Compendium-PortalAppearSpecific1");
            AppearsForDescription.text = string.Format(template, foundClasses[0].DisplayName);
        }
        else if (foundClasses.Count == 2)
        {
            var template = localizationManager.GetLocalizedValue("Compendium-PortalAppearSpecific2");
            AppearsForDescription.text = string.Format(template, foundClasses[0].DisplayName, foundClasses[1].DisplayName);
        }
        else if (foundClasses.Count == 3)
        {
            var template = localizationManager.GetLocalizedValue("Compendium-PortalAppearSpecific3");
            AppearsForDescription.text = string.Format(template, foundClasses[0].DisplayName, foundClasses[1].DisplayName, foundClasses[2].DisplayName);
        }
    }
}
