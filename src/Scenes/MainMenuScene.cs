/*
 * Builds the main menu scene in code: SceneBuilder.Build hands over a root, and everything is
 * created under it. That includes the camera, the event system, a GameManager object carrying the
 * manager components, and a canvas whose MainArea group parents every panel. Panels get their
 * references to one another and to their child controls through field assignments, and each
 * button's onClick gets the panel method it calls. Small helpers (Button, Text, Child, Tab and the
 * rest) create named children in the same way throughout. Some slot counts come from the constants
 * and others from game data at build time. AddTabsAndRebinding is public and works on any
 * PausePanel passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The MainMenu scene (build index 2): what its scene file would hold. Each button a player uses is named uniquely
// (the host's `click NAME`); its onClick is the listener the scene file would give it.
public static class MainMenuScene
{
    /// <summary>
    /// The two mastery selectors get 25 and 30 level entries; MasteryStub creates exactly this
    /// many, named MasteryLevel1 to MasteryLevel25 and MasteryLevel1Post25 to MasteryLevel30Post25.
    /// </summary>
    private const int MASTERY_LEVELS_PRE_25 = 25;
    private const int MASTERY_LEVELS_POST_25 = 30;
    /// <summary>
    /// Challenge buttons are a fixed count of 10, created whatever number of challenges a class
    /// has.
    /// </summary>
    private const int CHALLENGE_SLOTS = 10;
    private const int RELIC_SLOTS = 5;
    private const int TALENT_PACKAGE_SLOTS = 3;
    private const int TRAIT_BLOCKS = 3;
    /// <summary>
    /// Only the talents, enemy packs and hexes panels use this page size, and those are the three
    /// that get next and previous page buttons. Portals, enemies, elites and curses are sized from
    /// data instead.
    /// </summary>
    private const int COMPENDIUM_PAGE_SIZE = 20;

    public static void Setup()
    {
        // The build callback captures this value. It feeds both the ResourcesManager and the
        // lookup of enemy prefabs for the compendium.
        ResourcesData resources_data = GameAssets.ResourcesData;
        SceneBuilder.Build("MainMenu", root =>
        {
            // A Camera can't be tagged through its component, so the tag is set right after
            // creation; "MainCamera" is the tag Unity's Camera.main looks for.
            Camera camera = SceneBuilder.Add<Camera>(root, "Main Camera");
            camera.tag = "MainCamera";
            CinemachineVirtualCamera virtual_camera = SceneBuilder.Add<CinemachineVirtualCamera>(root, "CameraShakeVirtualCamera");
            // Adds Cinemachine's Perlin noise stage to the virtual camera. CameraManager receives
            // this virtual camera below as its CameraShakeVirtualCamera.
            virtual_camera.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
            SceneBuilder.Add<EventSystem>(root, "EventSystem");

            // Passing false to SetParent keeps the new object's local position, rotation and scale
            // as they are, so it sits at the root's origin.
            GameObject game_manager = new GameObject("GameManager");
            game_manager.transform.SetParent(root.transform, false);
            MainMenuManager main_menu_manager = game_manager.AddComponent<MainMenuManager>();
            game_manager.AddComponent<SaveManager>();
            MainMenuEnvironmentManager environment_manager = game_manager.AddComponent<MainMenuEnvironmentManager>();
            UIManager ui_manager = game_manager.AddComponent<UIManager>();
            // The ResourcesManager receives the ResourcesData read before the build.
            game_manager.AddComponent<ResourcesManager>().ResourcesData = resources_data;
            CameraManager camera_manager = game_manager.AddComponent<CameraManager>();
            camera_manager.MainCamera = camera;
            camera_manager.CameraShakeVirtualCamera = virtual_camera;
            // The six colours are each keyed by a reference name. The three-argument Color
            // constructor leaves alpha at 1.
            game_manager.AddComponent<ColourManager>().Colours = new List<ReferencedColour>
            {
                Colour("NiceGreen", new Color(0.4f, 0.85f, 0.4f)), Colour("NiceRed", new Color(0.9f, 0.35f, 0.35f)),
                Colour("NiceCyan", new Color(0.4f, 0.85f, 0.9f)), Colour("GeneralAbilities", new Color(0.55f, 0.7f, 1f)),
                Colour("NiceWhite", new Color(0.95f, 0.95f, 0.9f)), Colour("Completion", new Color(1f, 0.85f, 0.3f)),
            };
            game_manager.AddComponent<FontManager>();
            game_manager.AddComponent<ShaderManager>();

            Canvas canvas = SceneBuilder.Add<Canvas>(root, "Canvas");
            // The CanvasScaler's reference resolution is set to 1920 by 1080.
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
            // MainArea is a CanvasGroup under the canvas, and its GameObject (ui) is the parent of
            // every panel created next. UIManager is handed both the canvas and this group.
            CanvasGroup main_area = SceneBuilder.Add<CanvasGroup>(canvas.gameObject, "MainArea");
            GameObject ui = main_area.gameObject;
            ui_manager.Canvas = canvas;
            ui_manager.MainArea = main_area;
            ui_manager.CameraToScale = camera;

            // The panels are siblings in creation order, and UGUI draws later siblings over
            // earlier ones. As a result the fade panel, created last, lies over all the others.
            EnterPanel enter = SceneBuilder.Add<EnterPanel>(ui, "EnterPanel");
            CharacterSelectPanel select = SceneBuilder.Add<CharacterSelectPanel>(ui, "CharacterSelectPanel");
            RunSetupPanel setup = SceneBuilder.Add<RunSetupPanel>(ui, "RunSetupPanel");
            WorldsPanel worlds = SceneBuilder.Add<WorldsPanel>(ui, "WorldsPanel");
            ChromoprismPanel chromoprisms = SceneBuilder.Add<ChromoprismPanel>(ui, "ChromoprismPanel");
            ChallengesPanel challenges = SceneBuilder.Add<ChallengesPanel>(ui, "ChallengesPanel");
            InfoPanel info = SceneBuilder.Add<InfoPanel>(ui, "InfoPanel");
            PausePanel settings = SceneBuilder.Add<PausePanel>(ui, "PausePanel");
            CompendiumPanel compendium = SceneBuilder.Add<CompendiumPanel>(ui, "CompendiumPanel");
            ConfirmationPopupPanel confirmation = SceneBuilder.Add<ConfirmationPopupPanel>(ui, "ConfirmationPopupPanel");
            // The confirmation popup's two buttons call its own ConfirmPressed and CancelPressed.
            Button(confirmation.gameObject, "ConfirmButton", "Confirm", confirmation.ConfirmPressed);
            Button(confirmation.gameObject, "CancelButton", "Cancel", confirmation.CancelPressed);
            SceneBuilder.Add<BindingPopupPanel>(ui, "BindingPopupPanel");
            SlowFadePanel fade = SceneBuilder.Add<SlowFadePanel>(ui, "FadePanel");
            ui_manager.FadePanel = fade;
            // Of all the panels, the environment manager receives only the enter and character
            // select panels.
            environment_manager.EnterPanel = enter;
            environment_manager.CharacterSelectPanel = select;

            // Enter panel
            enter.FadePanel = fade;
            enter.InformationPanel = info;
            Text(enter.gameObject, "Title", "Talented");
            Button(enter.gameObject, "EnterButton", "Enter", enter.OnEnterPressed);
            // The label is null here because the text is created separately on the next line and
            // kept as ChallengesText, where EnterPanel can reach it; the child is named
            // ChallengesText, not ChallengesButtonText.
            enter.ChallengesButton = Button(enter.gameObject, "ChallengesButton", null, challenges.Show);
            enter.ChallengesText = Text(enter.ChallengesButton.gameObject, "ChallengesText", "Challenges");
            Button(enter.gameObject, "CompendiumButton", "Compendium", enter.OnCompendiumPressed);
            Button(enter.gameObject, "InfoButton", "Info", info.Show);
            Button(enter.gameObject, "SettingsButton", "Settings", settings.OnShowPressed);
            // The quit button's listener is EnterPanel.OnQuitPressed, but the button reference is
            // stored on MainMenuManager, not on the panel.
            main_menu_manager.ExitButton = Button(enter.gameObject, "QuitButton", "Quit", enter.OnQuitPressed);
            // Both fades are created on manual trigger with no target panel; see
            // FadeOnManualTrigger.
            enter.ButtonFade = FadeOnManualTrigger(enter.gameObject, "ButtonFade");
            enter.LinkButtonFade = FadeOnManualTrigger(enter.gameObject, "LinkButtonFade");

            // Character select: a bridge segment per class, cycled with left and right
            select.FadePanel = fade;
            // The content RectTransform is created as a child of the scroll view and then assigned
            // as the ScrollRect's content, so the segments below land inside it.
            select.ScrollView = SceneBuilder.Add<ScrollRect>(select.gameObject, "ScrollView");
            select.ScrollView.content = SceneBuilder.Add<RectTransform>(select.ScrollView.gameObject, "Content");
            // One segment per player class, numbered from 1: with N classes this creates
            // CharacterBridgeSegment1 to CharacterBridgeSegmentN, in the order of
            // PlayerClass.Classes.
            for (int i = 0; i < PlayerClass.Classes.Count; i++)
            {
                select.characterBridgeSegments.Add(SceneBuilder.Add<CharacterBridgeSegment>(select.ScrollView.content.gameObject, "CharacterBridgeSegment" + (i + 1)));
            }
            // The class's records sit in the achievements panel, each under its own stub with a header
            PlayerClassStub class_stub = select.PlayerClassStub = SceneBuilder.Add<PlayerClassStub>(select.gameObject, "PlayerClassStub");
            // The achievements parent is a Panel, but its GameObject is what the header, the class
            // level and every record stub are placed under.
            GameObject achievements = (class_stub.ClassAchievementsParent = SceneBuilder.Add<Panel>(class_stub.gameObject, "ClassAchievementsParent")).gameObject;
            class_stub.ClassLevelHeader = Text(achievements, "ClassLevelHeader", "Class Level");
            class_stub.ClassLevel = Text(achievements, "ClassLevel", "");
            // Local helper that makes one record: a stub object named "Class"+name+"Stub", a
            // header text inside it, and an empty value text inside it. It returns the value text
            // and hands back the stub and header through out. For example, "Nightmare" gives
            // ClassNightmareStub, ClassNightmareHeader reading "Endless Nightmare", and
            // ClassNightmare.
            TMP_Text Record(string name, string header, out GameObject stub, out TMP_Text header_text)
            {
                stub = Child(achievements, "Class" + name + "Stub");
                header_text = Text(stub, "Class" + name + "Header", header);
                return Text(stub, "Class" + name, "");
            }
            // The out arguments here are fields of PlayerClassStub, which C# allows; properties
            // couldn't be passed this way.
            class_stub.ClassMastery = Record("Mastery", "Mastery", out class_stub.ClassMasteryStub, out class_stub.ClassMasteryHeader);
            class_stub.ClassChallenges = Record("Challenges", "Challenges", out class_stub.ClassChallengesStub, out class_stub.ClassChallengesHeader);
            class_stub.ClassNightmare = Record("Nightmare", "Endless Nightmare", out class_stub.ClassNightmareStub, out class_stub.ClassNightmareHeader);
            // The objects are named from "EndlessNights" (ClassEndlessNightsStub and so on), while
            // the fields that receive the stub and header are ClassEndlessStub and
            // ClassEndlessHeader.
            class_stub.ClassEndlessNights = Record("EndlessNights", "Endless", out class_stub.ClassEndlessStub, out class_stub.ClassEndlessHeader);
            class_stub.ClassWaves = Record("Waves", "Waves", out class_stub.ClassWavesStub, out class_stub.ClassWavesHeader);
            select.LeftButton = Button(select.gameObject, "LeftButton", "<", select.OnLeftPressed);
            select.RightButton = Button(select.gameObject, "RightButton", ">", select.OnRightPressed);
            // SingleModeButton is a plain container holding the one Begin button. MultiModeButtons
            // holds Standard and Waves, and both containers are built here.
            select.SingleModeButton = Child(select.gameObject, "SingleModeButton");
            select.BeginRunButton = Button(select.SingleModeButton, "BeginRunButton", null, select.OnBeginRunPressed);
            select.BeginRunText = Text(select.BeginRunButton.gameObject, "BeginRunText", "Begin");
            select.MultiModeButtons = Child(select.gameObject, "MultiModeButtons");
            // Standard calls the same OnBeginRunPressed as the single Begin button; only Waves has
            // its own handler.
            Button(select.MultiModeButtons, "BeginStandardButton", "Standard", select.OnBeginRunPressed);
            Button(select.MultiModeButtons, "BeginWavesButton", "Waves", select.OnBeginWavesPressed);
            select.RandomCharacterButton = Button(select.gameObject, "RandomCharacterButton", "Random", select.OnRandomCharacterPressed);
            Button(select.gameObject, "WorldsButton", "World", worlds.Show);
            select.ChromoprismsButton = Button(select.gameObject, "ChromoprismsButton", "Chromoprism", chromoprisms.Show).gameObject;
            Button(select.gameObject, "CharacterSelectBackButton", "Back", select.OnBackPressed);
            // The worlds panel's buttons: previous and next call SelectPreviousWorld and
            // SelectNextWorld. The Select button's only listener is the panel's Hide.
            Button(worlds.gameObject, "PreviousWorldButton", "<", worlds.SelectPreviousWorld);
            Button(worlds.gameObject, "NextWorldButton", ">", worlds.SelectNextWorld);
            worlds.SelectWorldButton = Button(worlds.gameObject, "SelectWorldButton", "Select", worlds.Hide);
            chromoprisms.SelectButton = Button(chromoprisms.gameObject, "SelectChromoprismButton", "Select", chromoprisms.Hide);
            chromoprisms.PrismButtonParent = Child(chromoprisms.gameObject, "PrismButtons");
            // Just one ChromoprismButton, with a CanvasGroup, is created under PrismButtons.
            SceneBuilder.Add<ChromoprismButton>(chromoprisms.PrismButtonParent, "ChromoprismButton1").gameObject.AddComponent<CanvasGroup>();

            // Run setup: traits, talent packages, skin, mastery level and relics
            setup.FadePanel = fade;
            Button(setup.gameObject, "BeginButton", "Begin", setup.OnBeginRunPressed);
            Button(setup.gameObject, "RerollButton", "Reroll", setup.OnRerollPressed);
            // Back on run setup hides the panel through its Hide method.
            Button(setup.gameObject, "RunSetupBackButton", "Back", setup.Hide);
            ClassTraitSelectStub traits = SceneBuilder.Add<ClassTraitSelectStub>(setup.gameObject, "ClassTraitSelectStub");
            setup.ClassTraitSelectStub = traits;
            // The keyboard and gamepad variants of each tooltip are created under the run setup
            // panel itself, not under the trait stub that references them.
            traits.TalentTooltipPanel = SceneBuilder.Add<TalentTooltipPanel>(setup.gameObject, "TalentTooltipPanel");
            traits.TalentTooltipPanel_Gamepad = SceneBuilder.Add<TalentTooltipPanel>(setup.gameObject, "TalentTooltipPanel_Gamepad");
            traits.AbilityTooltipPanel = SceneBuilder.Add<AbilityTooltipPanel>(setup.gameObject, "AbilityTooltipPanel");
            traits.AbilityTooltipPanel_Gamepad = SceneBuilder.Add<AbilityTooltipPanel>(setup.gameObject, "AbilityTooltipPanel_Gamepad");
            foreach (TalentTooltipPanel tooltip in new[] { traits.TalentTooltipPanel, traits.TalentTooltipPanel_Gamepad })
            {
                // No run yet: a trait's tooltip shows neither a cost nor a count
                tooltip.EverShowCost = false;
                tooltip.EverShowCount = false;
                // Each tooltip receives the result of SceneBuilder.StatusEffectPanels built for
                // that same tooltip, so no two tooltips share status effect panels.
                tooltip.StatusEffectTooltipPanels = SceneBuilder.StatusEffectPanels(tooltip);
            }
            traits.AbilityTooltipPanel.StatusEffectTooltipPanels = SceneBuilder.StatusEffectPanels(traits.AbilityTooltipPanel);
            traits.AbilityTooltipPanel_Gamepad.StatusEffectTooltipPanels = SceneBuilder.StatusEffectPanels(traits.AbilityTooltipPanel_Gamepad);
            // Three trait blocks, Trait1 to Trait3. Each is a TraitTalentPair with a left and a
            // right talent stub, named Trait1Left, Trait1Right and so on.
            for (int i = 1; i <= TRAIT_BLOCKS; i++)
            {
                TraitTalentPair pair = SceneBuilder.Add<TraitTalentPair>(traits.gameObject, "Trait" + i);
                pair.LeftTalentStub = TalentStub(pair, "Trait" + i + "Left");
                pair.RightTalentStub = TalentStub(pair, "Trait" + i + "Right");
                traits.TraitTalentPairs.Add(pair);
            }
            TalentPackagesStub packages = SceneBuilder.Add<TalentPackagesStub>(setup.gameObject, "TalentPackagesStub");
            setup.TalentPackagesStub = packages;
            // Three talent package slots, TalentPackage1 to TalentPackage3, appended to the stub's
            // list in order.
            for (int i = 1; i <= TALENT_PACKAGE_SLOTS; i++)
            {
                packages.TalentPackageStubs.Add(SceneBuilder.Add<TalentPackageStub>(packages.gameObject, "TalentPackage" + i));
            }
            CharacterSkinStub skins = SceneBuilder.Add<CharacterSkinStub>(setup.gameObject, "CharacterSkinStub");
            setup.CharacterSkinStub = skins;
            // StubArea holds all the skin controls, meaning the previous and next buttons, the
            // name and the description. The skin stub keeps a reference to it.
            skins.StubArea = Child(skins.gameObject, "StubArea");
            Button(skins.StubArea, "PreviousSkinButton", "<", skins.OnPreviousSkinSelected);
            Button(skins.StubArea, "NextSkinButton", ">", skins.OnNextSkinSelected);
            skins.SkinName = Text(skins.StubArea, "SkinName", "");
            skins.SkinDescription = Text(skins.StubArea, "SkinDescription", "");
            // The two selectors differ only in name suffix and level count. An empty suffix for
            // the first and "Post25" for the second keeps every child's name unique across both.
            setup.MasteryLevelSelectStubPre25 = MasteryStub(setup, "MasteryLevelSelectStubPre25", "", MASTERY_LEVELS_PRE_25);
            setup.MasteryLevelSelectStubPost25 = MasteryStub(setup, "MasteryLevelSelectStubPost25", "Post25", MASTERY_LEVELS_POST_25);
            RelicSelectStub relics = SceneBuilder.Add<RelicSelectStub>(setup.gameObject, "RelicSelectStub");
            setup.RelicSelectStub = relics;
            relics.RelicTooltipPanel = SceneBuilder.Add<RelicTooltipPanel>(setup.gameObject, "RelicTooltipPanel");
            relics.RelicTooltipPanel_Gamepad = SceneBuilder.Add<RelicTooltipPanel>(setup.gameObject, "RelicTooltipPanel_Gamepad");
            // Five relic slots, Relic1 to Relic5. Each has a CanvasGroup and a ToggleBinding child
            // carrying a GamepadIconStub and an Image.
            for (int i = 1; i <= RELIC_SLOTS; i++)
            {
                RelicStub relic = SceneBuilder.Add<RelicStub>(relics.gameObject, "Relic" + i);
                relic.gameObject.AddComponent<CanvasGroup>();
                relic.ToggleBinding = SceneBuilder.Add<GamepadIconStub>(relic.gameObject, "ToggleBinding");
                relic.ToggleBinding.gameObject.AddComponent<Image>();
                relics.RelicStubs.Add(relic);
            }

            // Challenges: a button per class and per challenge of the chosen class
            challenges.FadePanel = fade;
            challenges.BeginChallengeButton = Button(challenges.gameObject, "BeginChallengeButton", "Begin", challenges.BeginChallenge);
            Button(challenges.gameObject, "ChallengesBackButton", "Back", challenges.Hide);
            challenges.ChallengeCompletedText = Text(challenges.gameObject, "ChallengeCompletedText", "Completed");
            // One class button per entry in PlayerClass.Classes. Replace removes every "Class"
            // from the reference name, so a name such as "ClassArcher" gives the object
            // "ChallengeClassArcher".
            for (int i = 0; i < PlayerClass.Classes.Count; i++)
            {
                ClassButton class_button = SceneBuilder.Add<ClassButton>(challenges.gameObject, "ChallengeClass" + PlayerClass.Classes[i].ReferenceName.Replace("Class", ""));
                class_button.gameObject.AddComponent<CanvasGroup>();
                challenges.ClassButtons.Add(class_button);
            }
            // Challenge1 to Challenge10 each get a Button, a CanvasGroup and a Highlight image
            // child. No label or onClick listener is added here.
            for (int i = 1; i <= CHALLENGE_SLOTS; i++)
            {
                ChallengeButton challenge_button = SceneBuilder.Add<ChallengeButton>(challenges.gameObject, "Challenge" + i);
                challenge_button.gameObject.AddComponent<Button>();
                challenge_button.gameObject.AddComponent<CanvasGroup>();
                SceneBuilder.Add<Image>(challenge_button.gameObject, "Highlight");
                challenges.ChallengeButtons.Add(challenge_button);
            }

            // Info and settings
            info.EnterPanel = enter;
            Button(info.gameObject, "InfoBackButton", "Back", info.Hide);
            // The reset data button belongs to MainMenuPausePanelBehaviour, which is added to the
            // PausePanel's own object, and the behaviour keeps the button's GameObject.
            MainMenuPausePanelBehaviour settings_behaviour = settings.gameObject.AddComponent<MainMenuPausePanelBehaviour>();
            settings_behaviour.EnterPanel = enter;
            settings_behaviour.ResetDataButton = Button(settings.gameObject, "ResetDataButton", "Reset Data", settings_behaviour.OnResetDataPressed).gameObject;
            Button(settings.gameObject, "ContinueButton", "Continue", settings.OnContinuePressed);
            // The tabs, setting panels and rebinding rows are added between Continue and the
            // compendium button, so they sit between them in sibling order.
            AddTabsAndRebinding(settings);
            settings.CompendiumButton = Button(settings.gameObject, "SettingsCompendiumButton", "Compendium", settings.OnCompendiumPressed);
            settings.MainMenuButton = Button(settings.gameObject, "MainMenuButton", "Main Menu", settings.OnMainMenuPressed).gameObject;

            // Compendium and its sub-panels
            CompendiumObjectButtonsPanel objects = SceneBuilder.Add<CompendiumObjectButtonsPanel>(compendium.gameObject, "CompendiumObjectButtonsPanel");
            compendium.ObjectButtonPanel = objects;
            CompendiumClassesPanel classes = SceneBuilder.Add<CompendiumClassesPanel>(compendium.gameObject, "CompendiumClassesPanel");
            compendium.ClassButtonPanel = classes;
            // Seven class buttons are listed by name here, separately from PlayerClass.Classes.
            classes.ArcherButton = ClassButton(classes, "Archer");
            classes.WizardButton = ClassButton(classes, "Wizard");
            classes.WarriorButton = ClassButton(classes, "Warrior");
            classes.SummonerButton = ClassButton(classes, "Summoner");
            classes.BanditButton = ClassButton(classes, "Bandit");
            classes.AlchemistButton = ClassButton(classes, "Alchemist");
            classes.NinjaButton = ClassButton(classes, "Ninja");
            CompendiumTalentsPanel talents = SceneBuilder.Add<CompendiumTalentsPanel>(compendium.gameObject, "CompendiumTalentsPanel");
            compendium.TalentPanel = talents;
            // Talent buttons fill one page of 20, CompendiumTalent1 to CompendiumTalent20, with no
            // label or listener.
            Buttons(talents, talents.TalentButtons, "CompendiumTalent", COMPENDIUM_PAGE_SIZE);
            talents.NextPageButton = Button(talents.gameObject, "CompendiumTalentsNextPageButton", ">", talents.OnNextPageClicked);
            talents.PreviousPageButton = Button(talents.gameObject, "CompendiumTalentsPreviousPageButton", "<", talents.OnPreviousPageClicked);
            CompendiumPortalsPanel portals = SceneBuilder.Add<CompendiumPortalsPanel>(compendium.gameObject, "CompendiumPortalsPanel");
            compendium.PortalPanel = portals;
            // The portal button count is the number of portal types StatisticsUtility reports.
            Buttons(portals, portals.PortalButtons, "CompendiumPortal", StatisticsUtility.GetAllPortalTypes().Count);
            CompendiumEnemiesPanel enemies = SceneBuilder.Add<CompendiumEnemiesPanel>(compendium.gameObject, "CompendiumEnemiesPanel");
            compendium.EnemyPanel = enemies;
            // For each enemy type, in StatisticsUtility's order, this takes the first prefab whose
            // runtime type is exactly that type; a subclass doesn't match. First throws
            // InvalidOperationException if a type has no prefab. The button count below then
            // equals the number of prefabs found.
            enemies.EnemyUnitPrefabs = StatisticsUtility.GetAllEnemyTypes().Select(t => resources_data.AllEnemyPrefabs.First(e => e.GetType() == t)).ToList();
            Buttons(enemies, enemies.EnemyButtons, "CompendiumEnemy", enemies.EnemyUnitPrefabs.Count);
            CompendiumElitesPanel elites = SceneBuilder.Add<CompendiumElitesPanel>(compendium.gameObject, "CompendiumElitesPanel");
            compendium.ElitePanel = elites;
            // The count is the integer value of EliteTraitType.None: if None were 6, this would
            // create CompendiumElite1 to CompendiumElite6.
            Buttons(elites, elites.EliteButtons, "CompendiumElite", (int)EliteTraitType.None);
            // The panel gets its own elite world object, and every elite button gets one too. All
            // of them are named EliteWorldObject under different parents, so this line must come
            // after the buttons exist.
            elites.EliteWorldObject = EliteObject(elites.gameObject);
            elites.EliteButtons.ForEach(b => b.EliteWorldObject = EliteObject(b.gameObject));
            CompendiumCursesPanel curses = SceneBuilder.Add<CompendiumCursesPanel>(compendium.gameObject, "CompendiumCursesPanel");
            compendium.CursePanel = curses;
            Buttons(curses, curses.CurseButtons, "CompendiumCurse", StatisticsUtility.GetAllCurseTypes().Count);
            CompendiumEnemyPacksPanel packs = SceneBuilder.Add<CompendiumEnemyPacksPanel>(compendium.gameObject, "CompendiumEnemyPacksPanel");
            compendium.EnemyPackPanel = packs;
            Buttons(packs, packs.EnemyPackButtons, "CompendiumEnemyPack", COMPENDIUM_PAGE_SIZE);
            packs.NextPageButton = Button(packs.gameObject, "CompendiumEnemyPacksNextPageButton", ">", packs.OnNextPageClicked);
            packs.PreviousPageButton = Button(packs.gameObject, "CompendiumEnemyPacksPreviousPageButton", "<", packs.OnPreviousPageClicked);
            CompendiumHexesPanel hexes = SceneBuilder.Add<CompendiumHexesPanel>(compendium.gameObject, "CompendiumHexesPanel");
            compendium.HexesPanel = hexes;
            Buttons(hexes, hexes.HexButtons, "CompendiumHex", COMPENDIUM_PAGE_SIZE);
            hexes.NextPageButton = Button(hexes.gameObject, "CompendiumHexesNextPageButton", ">", hexes.OnNextPageClicked);
            hexes.PreviousPageButton = Button(hexes.gameObject, "CompendiumHexesPreviousPageButton", "<", hexes.OnPreviousPageClicked);
            // Each category button calls the matching compendium method to show that category.
            objects.TalentsObjectButton = ObjectButton(objects, "TalentsObjectButton", compendium.OnTalentsPressed);
            objects.PortalsObjectButton = ObjectButton(objects, "PortalsObjectButton", compendium.OnPortalsPressed);
            objects.EnemiesObjectButton = ObjectButton(objects, "EnemiesObjectButton", compendium.OnEnemiesPressed);
            objects.ElitesObjectButton = ObjectButton(objects, "ElitesObjectButton", compendium.OnElitesPressed);
            objects.CursesObjectButton = ObjectButton(objects, "CursesObjectButton", compendium.OnCursesPressed);
            objects.EnemyPacksObjectButton = ObjectButton(objects, "EnemyPacksObjectButton", compendium.OnEnemyPacksPressed);
            objects.HexesObjectButton = ObjectButton(objects, "HexesObjectButton", compendium.OnHexesPressed);
            Button(compendium.gameObject, "CompendiumBackButton", "Back", compendium.Hide);
            // Categories returns to the object buttons panel, while Back hides the whole
            // compendium.
            Button(compendium.gameObject, "CompendiumCategoriesButton", "Categories", compendium.ReturnToObjectButtonPanel);
        });
        // A run started from the menu is in a world of its own when Randomize World is on (a listener of the live scene: OnRunStarted isn't serialized)
        Manager.Get<MainMenuManager>().OnRunStarted.AddListener(Manager.Get<WorldManager>().RandomizeIfNecessary);
    }

    // The settings' tabs, each tab's controls under its own panel (PausePanel shows one at a time) and the input tab's
    // rebinding rows, as the main menu and the run's pause panel hold them
    public static void AddTabsAndRebinding(PausePanel settings)
    {
        // Four tabs, each a labelled button calling the panel's OnXPanelShown. Tab stores the
        // button's CanvasGroup rather than the Button.
        settings.GraphicsPanelTab = Tab(settings.gameObject, "GraphicsTab", "Graphics", settings.OnGraphicsPanelShown);
        settings.GameplayPanelTab = Tab(settings.gameObject, "GameplayTab", "Gameplay", settings.OnGameplayPanelShown);
        settings.InputPanelTab = Tab(settings.gameObject, "InputTab", "Input", settings.OnInputPanelShown);
        settings.AudioPanelTab = Tab(settings.gameObject, "AudioTab", "Audio", settings.OnAudioPanelShown);
        GameObject graphics = settings.GraphicsPanel = Child(settings.gameObject, "GraphicsPanel");
        // Controls are named with nameof of their PausePanel field, so each object's name always
        // matches the field it fills, and renaming a field renames the object.
        settings.ResolutionDropdown = SceneBuilder.Add<TMP_Dropdown>(graphics, nameof(PausePanel.ResolutionDropdown));
        settings.FullscreenToggle = SceneBuilder.Add<Toggle>(graphics, nameof(PausePanel.FullscreenToggle));
        settings.DisableScreenShakeToggle = SceneBuilder.Add<Toggle>(graphics, nameof(PausePanel.DisableScreenShakeToggle));
        settings.DisablePostEffectsToggle = SceneBuilder.Add<Toggle>(graphics, nameof(PausePanel.DisablePostEffectsToggle));
        settings.EnemyVFXDisabledToggle = SceneBuilder.Add<Toggle>(graphics, nameof(PausePanel.EnemyVFXDisabledToggle));
        settings.RunInBackgroundToggle = SceneBuilder.Add<Toggle>(graphics, nameof(PausePanel.RunInBackgroundToggle));
        settings.LanguageDropdown = SceneBuilder.Add<TMP_Dropdown>(graphics, nameof(PausePanel.LanguageDropdown));
        GameObject gameplay = settings.GameplayPanel = Child(settings.gameObject, "GameplayPanel");
        settings.AutoFireToggle = SceneBuilder.Add<Toggle>(gameplay, nameof(PausePanel.AutoFireToggle));
        settings.SlowModeToggle = SceneBuilder.Add<Toggle>(gameplay, nameof(PausePanel.SlowModeToggle));
        settings.AlwaysShowStatsToggle = SceneBuilder.Add<Toggle>(gameplay, nameof(PausePanel.AlwaysShowStatsToggle));
        settings.GamepadInputDisabledToggle = SceneBuilder.Add<Toggle>(gameplay, nameof(PausePanel.GamepadInputDisabledToggle));
        settings.EnableDamageNumbersToggle = SceneBuilder.Add<Toggle>(gameplay, nameof(PausePanel.EnableDamageNumbersToggle));
        // The damage number container is made before AddMultiplierSliders because the size slider
        // is placed inside it; calling that method earlier would put the slider under a missing
        // parent.
        settings.DamageNumberSliderStub = Child(gameplay, nameof(PausePanel.DamageNumberSliderStub));
        AddMultiplierSliders(settings);
        GameObject audio = settings.AudioPanel = Child(settings.gameObject, "AudioPanel");
        settings.MusicVolumeSlider = SceneBuilder.Add<Slider>(audio, nameof(PausePanel.MusicVolumeSlider));
        settings.SFXVolumeSlider = SceneBuilder.Add<Slider>(audio, nameof(PausePanel.SFXVolumeSlider));
        settings.LockMusicSpeedToggle = SceneBuilder.Add<Toggle>(audio, nameof(PausePanel.LockMusicSpeedToggle));
        settings.StreamerModeToggle = SceneBuilder.Add<Toggle>(audio, nameof(PausePanel.StreamerModeToggle));
        settings.InputPanel = Child(settings.gameObject, "InputPanel");
        // The rebinding panel lives inside the input panel, and it is the input tab's only
        // content.
        settings.RebindingPanel = SceneBuilder.Add<RebindingPanel>(settings.InputPanel, "RebindingPanel");
        RebindingPanel rebinding = settings.RebindingPanel;
        rebinding.ResetToDefaultsButton = Button(rebinding.gameObject, "ResetKeybindingsButton", "Reset Keybindings", rebinding.ResetAllBindingsPressed);
        Button(rebinding.gameObject, "NextBindingCategoryButton", ">", rebinding.OnNextCategoryPressed);
        Button(rebinding.gameObject, "PreviousBindingCategoryButton", "<", rebinding.OnPreviousCategoryPressed);
        // The row count is the largest number of input action references in any binding category.
        // For example, categories of 8, 12 and 5 give rows Keybinding1 to Keybinding12. Max throws
        // InvalidOperationException if the dictionary is empty.
        for (int i = 1; i <= KeybindingUtility.InputActionsReferencesByBindingCategory.Values.Max(l => l.Count); i++)
        {
            KeybindingStub keybinding = SceneBuilder.Add<KeybindingStub>(rebinding.gameObject, "Keybinding" + i);
            keybinding.InputActionName = Text(keybinding.gameObject, "Keybinding" + i + "Action", "");
            // Each row has two rebinding buttons, 0 and 1, each with its key name text inside. The
            // matching gamepad icon is a separate sibling on the row, not inside the button.
            keybinding.RebindingButton0 = Button(keybinding.gameObject, "Keybinding" + i + "Button0", null, keybinding.OnKeybinding0Pressed);
            keybinding.Keybinding0Name = Text(keybinding.RebindingButton0.gameObject, "Keybinding" + i + "Key0", "");
            // The Image is created first and the GamepadIconStub added to the same object; the
            // stub is what gets stored.
            keybinding.Keybinding0IconStub = SceneBuilder.Add<Image>(keybinding.gameObject, "Keybinding" + i + "Icon0").gameObject.AddComponent<GamepadIconStub>();
            keybinding.RebindingButton1 = Button(keybinding.gameObject, "Keybinding" + i + "Button1", null, keybinding.OnKeybinding1Pressed);
            keybinding.Keybinding1Name = Text(keybinding.RebindingButton1.gameObject, "Keybinding" + i + "Key1", "");
            keybinding.Keybinding1IconStub = SceneBuilder.Add<Image>(keybinding.gameObject, "Keybinding" + i + "Icon1").gameObject.AddComponent<GamepadIconStub>();
            rebinding.KeybindingStubs.Add(keybinding);
        }
        // The input panel is deactivated only after its rows are built; the other three setting
        // panels are left as created.
        settings.InputPanel.SetActive(false);
    }

    // The settings' zoom speed and damage number size are multipliers of 1 (PlayerSettingsData), dragged from half to double
    private static void AddMultiplierSliders(PausePanel settings)
    {
        // The zoom slider sits directly on the gameplay panel, and the damage number size slider
        // inside its own container.
        settings.ZoomSpeedSlider = SceneBuilder.Add<Slider>(settings.GameplayPanel, nameof(PausePanel.ZoomSpeedSlider));
        settings.DamageNumberSizeSlider = SceneBuilder.Add<Slider>(settings.DamageNumberSliderStub, nameof(PausePanel.DamageNumberSizeSlider));
        foreach (Slider slider in new[] { settings.ZoomSpeedSlider, settings.DamageNumberSizeSlider })
        {
            // Both sliders share the same range, and wholeNumbers keeps its default of false, so
            // values between the ends are allowed.
            slider.minValue = 0.5f;
            slider.maxValue = 2f;
        }
    }

    /// <summary>
    /// Builds one named colour entry for ColourManager's list.
    /// </summary>
    private static ReferencedColour Colour(string reference_name, Color colour)
    {
        return new ReferencedColour { ReferenceName = reference_name, Colour = colour };
    }

    /// <summary>
    /// Creates an object carrying only a RectTransform; it serves as a container or group for other
    /// UI objects.
    /// </summary>
    private static GameObject Child(GameObject parent, string name)
    {
        return SceneBuilder.Add<RectTransform>(parent, name).gameObject;
    }

    /// <summary>
    /// Creates a TextMeshProUGUI child with the given text. An empty string is used for values that
    /// start blank, such as class level and skin name.
    /// </summary>
    private static TMP_Text Text(GameObject parent, string name, string text)
    {
        TMP_Text label = SceneBuilder.Add<TextMeshProUGUI>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Creates a button with an Image and adds on_click to its onClick. A label text child named
    /// name+"Text" is added only when label isn't null; callers pass null when they add their own
    /// text or want none.
    /// </summary>
    private static Button Button(GameObject parent, string name, string label, UnityAction on_click)
    {
        Button button = SceneBuilder.Add<Button>(parent, name);
        button.gameObject.AddComponent<Image>();
        if (label != null) Text(button.gameObject, name + "Text", label);
        button.onClick.AddListener(on_click);
        return button;
    }

    /// <summary>
    /// Tabs are buttons with a CanvasGroup added. The CanvasGroup is returned, and that is what
    /// PausePanel keeps for each tab.
    /// </summary>
    private static CanvasGroup Tab(GameObject parent, string name, string label, UnityAction on_click)
    {
        return Button(parent, name, label, on_click).gameObject.AddComponent<CanvasGroup>();
    }

    /// <summary>
    /// Creates a talent stub inside a trait pair and gives it a CanvasGroup.
    /// </summary>
    private static TreeTalentStub TalentStub(TraitTalentPair pair, string name)
    {
        TreeTalentStub stub = SceneBuilder.Add<TreeTalentStub>(pair.gameObject, name);
        stub.gameObject.AddComponent<CanvasGroup>();
        return stub;
    }

    /// <summary>
    /// Creates a fade set to TriggerType.Manual and, through SceneBuilder.LeaveEmpty, leaves its
    /// TargetPanel field named by nameof unset.
    /// </summary>
    private static FadeElementsOverTime FadeOnManualTrigger(GameObject parent, string name)
    {
        FadeElementsOverTime fade = SceneBuilder.Add<FadeElementsOverTime>(parent, name);
        fade.TriggerType = TriggerType.Manual;
        SceneBuilder.LeaveEmpty(fade, nameof(fade.TargetPanel));
        return fade;
    }

    /// <summary>
    /// Creates an unlabelled category button and returns the CompendiumObjectButtonStub added to
    /// it.
    /// </summary>
    private static CompendiumObjectButtonStub ObjectButton(Panel parent, string name, UnityAction on_click)
    {
        return Button(parent.gameObject, name, null, on_click).gameObject.AddComponent<CompendiumObjectButtonStub>();
    }

    /// <summary>
    /// Appends count unlabelled buttons with no listener, named prefix+1 to prefix+count, adding T
    /// to each. Nothing is added when count is 0 or less, and the list's existing entries stay.
    /// </summary>
    private static void Buttons<T>(Panel panel, List<T> buttons, string prefix, int count) where T : Component
    {
        for (int i = 1; i <= count; i++)
        {
            buttons.Add(Button(panel.gameObject, prefix + i, null, null).gameObject.AddComponent<T>());
        }
    }

    /// <summary>
    /// A world object marked as a UI object, given an Image and the AllIn1Shader component; it is
    /// used for both the elites panel and each elite button.
    /// </summary>
    private static WorldObject EliteObject(GameObject parent)
    {
        WorldObject elite = SceneBuilder.Add<WorldObject>(parent, "EliteWorldObject");
        elite.IsUIObject = true;
        elite.gameObject.AddComponent<Image>();
        elite.gameObject.AddComponent<AllIn1SpriteShader.AllIn1Shader>();
        return elite;
    }

    /// <summary>
    /// Names the button "Compendium"+class_name+"Button", such as CompendiumArcherButton. No
    /// listener is added.
    /// </summary>
    private static CompendiumClassButton ClassButton(CompendiumClassesPanel parent, string class_name)
    {
        return Button(parent.gameObject, "Compendium" + class_name + "Button", null, null).gameObject.AddComponent<CompendiumClassButton>();
    }

    /// <summary>
    /// Builds one mastery selector: its back-reference to the run setup, keyboard and gamepad
    /// tooltips, previous and next buttons, and level entries. The suffix is appended to every
    /// child's name.
    /// </summary>
    private static MasteryLevelSelectStub MasteryStub(RunSetupPanel setup, string name, string suffix, int levels)
    {
        MasteryLevelSelectStub stub = SceneBuilder.Add<MasteryLevelSelectStub>(setup.gameObject, name);
        stub.RunSetupPanel = setup;
        stub.MasteryLevelTooltip = SceneBuilder.Add<MasteryLevelTooltip>(stub.gameObject, "MasteryLevelTooltip" + suffix);
        stub.MasteryLevelTooltip_Gamepad = SceneBuilder.Add<MasteryLevelTooltip>(stub.gameObject, "MasteryLevelTooltip_Gamepad" + suffix);
        stub.PreviousMasteryLevelButton = Button(stub.gameObject, "PreviousMasteryLevelButton" + suffix, "<", stub.SelectPreviousMasteryLevel);
        stub.NextMasteryLevelButton = Button(stub.gameObject, "NextMasteryLevelButton" + suffix, ">", stub.SelectNextMasteryLevel);
        stub.MasteryLevelStubParent = Child(stub.gameObject, "MasteryLevels").transform;
        // Level entries are numbered from 1 and, unlike the other slots, aren't collected into a
        // list. They exist only as children of MasteryLevelStubParent, which the stub stores.
        for (int i = 1; i <= levels; i++)
        {
            MasteryLevelStub level = SceneBuilder.Add<MasteryLevelStub>(stub.MasteryLevelStubParent.gameObject, "MasteryLevel" + i + suffix);
            level.gameObject.AddComponent<Image>();
            level.gameObject.AddComponent<CanvasGroup>();
        }
        return stub;
    }
}
