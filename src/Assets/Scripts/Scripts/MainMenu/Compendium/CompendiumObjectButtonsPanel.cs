/*
 * Fills the compendium's category buttons with a localized label, the number of entries the save
 * data has discovered and the number that exist. This happens each time the panel is shown, so the
 * counts follow the current save. Awake caches the DLC manager, and Show consults it to decide
 * whether the two Wave of Shadows categories appear. When they don't, those buttons are hidden and
 * gamepad navigation is rewired around them.
 */
using UnityEngine;

public class CompendiumObjectButtonsPanel : Panel
{
    public CompendiumObjectButtonStub TalentsObjectButton;
    public CompendiumObjectButtonStub PortalsObjectButton;
    public CompendiumObjectButtonStub EnemiesObjectButton;
    public CompendiumObjectButtonStub ElitesObjectButton;
    public CompendiumObjectButtonStub CursesObjectButton;
    public CompendiumObjectButtonStub EnemyPacksObjectButton;
    public CompendiumObjectButtonStub HexesObjectButton;

    private DLCManager dlcManager;

    protected override void Awake()
    {
        base.Awake();

        dlcManager = Manager.Get<DLCManager>();
    }


    public override void Show()
    {
        base.Show();

        TalentsObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Talents"),
            SaveManager.GetDiscoveredTalentCount(),
            StatisticsUtility.GetDiscoverableTalentCount());
        PortalsObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Portals"),
            SaveManager.GetDiscoveredPortals().Count,
            StatisticsUtility.GetAllPortalTypes().Count);
        EnemiesObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Enemies"),
            SaveManager.GetDiscoveredEnemies().Count,
            StatisticsUtility.GetAllEnemyTypes().Count);
        // Unlike the other rows, the elites total is the literal 9, not a count taken from
        // StatisticsUtility.
        ElitesObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Elites"),
            SaveManager.GetDiscoveredElites().Count,
            9);
        CursesObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Curses"),
            SaveManager.GetDiscoveredCurses().Count,
            StatisticsUtility.GetAllCurseTypes().Count);

        if(dlcManager.DLCIsActive(DLCType.WaveOfShadows) == false)
        {
            EnemyPacksObjectButton.gameObject.SetActive(false);
            HexesObjectButton.gameObject.SetActive(false);

            // Navigation is a struct, so it is copied, edited and assigned back. Clearing
            // selectOnRight stops the gamepad from moving right from Portals or Curses onto the
            // hidden buttons.
            var portalsNavigation = PortalsObjectButton.Button.navigation;
            portalsNavigation.selectOnRight = null;
            PortalsObjectButton.Button.navigation = portalsNavigation;

            var cursesNavigation = CursesObjectButton.Button.navigation;
            cursesNavigation.selectOnRight = null;
            CursesObjectButton.Button.navigation = cursesNavigation;
        }
        else
        {
            // With the DLC active, the two extra buttons get the same label, discovered count and
            // total as the base categories.
            EnemyPacksObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Waves"),
                SaveManager.GetDiscoveredEnemyPacks().Count,
                StatisticsUtility.GetAllEnemyPackTypes().Count);
            HexesObjectButton.SetObjectDetails(localizationManager.GetLocalizedValue("General-Hexes"),
                SaveManager.GetDiscoveredHexes().Count,
                StatisticsUtility.GetAllHexTypes().Count);
        }
    }
}
