/*
 * Builds the InGame scene's object tree in code. Inside the callback given to SceneBuilder.Build,
 * it creates the camera, the event system and a GameManager object that carries one component per
 * MANAGERS entry. SetLevel, SetLoot and SetWorlds then fill in spawnpoints, enemy rosters, loot
 * prefabs and world scenery, the player is added, and one child object per PANELS entry is placed
 * under the canvas's main area. SetPanels and SetModePanels find those panels with
 * GetComponentInChildren(true) and attach their buttons, stubs and prefabs, so they must run after
 * the panel loop. Because a lookup returns the first match, some panels are looked up before more
 * panels of the same type are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

// The InGame scene (build index 3): what its scene file would hold.
public static class InGameScene
{
    /// <summary>
    /// Each type is added as a component to the single GameManager object, in this order. Setup
    /// reads several of them back with GetComponent, so removing one that it reads leaves that
    /// lookup returning nothing and the assignment after it failing.
    /// </summary>
    private static readonly Type[] MANAGERS =
    {
        typeof(SaveManager), typeof(TimeManager), typeof(GameEventsManager), typeof(ColourManager), typeof(FontManager),
        typeof(ShaderManager), typeof(ResourcesManager), typeof(TransitionManager), typeof(UIManager), typeof(InputManager),
        typeof(StatisticsManager), typeof(CombatManager), typeof(LevelManager), typeof(TalentManager), typeof(RunManager),
        typeof(MasteryManager), typeof(LootManager), typeof(WavesModeManager), typeof(EndlessNightmareManager),
        typeof(GameSequenceManager), typeof(EnvironmentManager), typeof(CameraManager), typeof(CheatsManager),
    };

    /// <summary>
    /// Each type gets its own child object under MainArea, named after the type and created in this
    /// order, so sibling order follows the list. A type that SetPanels or SetModePanels looks up
    /// must stay in the list, or its GetComponentInChildren lookup returns null.
    /// </summary>
    private static readonly Type[] PANELS =
    {
        typeof(BindingPopupPanel), typeof(ConfirmationPopupPanel), typeof(NotificationPopupPanel), typeof(InputPopupPanel), // popups update before the panels that open them
        typeof(CountdownPanel), typeof(TimeClockPanel), typeof(DayTimePanel), typeof(ComboPanel), typeof(PlayerStatsPanel),
        typeof(PlayerCombatStatsPanel), typeof(PlayerAbilityPanel), typeof(PlayerEnhancementsPanel), typeof(PlayerEventsPanel),
        typeof(RunProgressPanel), typeof(WaveProgressPanel), typeof(QuestPanel), typeof(DifficultyBonusPanel),
        typeof(UnitOverlayPanel), typeof(TimeSpeedStub), typeof(TalentPanel), typeof(TalentShopPanel), typeof(TalentPackageChoicePanel),
        typeof(TalentChoicePanel), typeof(CoreTalentsGainedPanel), typeof(IngredientChoicePanel), typeof(PotionCraftingPanel),
        typeof(ClanPanel), typeof(TalentPointerOverlayPanel), typeof(TalentTreeGamepadInstructionPanel), typeof(DayEndPanel),
        typeof(WavesEndPanel), typeof(EndPanel), typeof(StatisticsPanel), typeof(RunInfoPanel), typeof(PausePanel),
        typeof(CompendiumPanel), typeof(CompendiumTalentsPanel), typeof(CompendiumClassesPanel), typeof(CompendiumPortalsPanel),
        typeof(CompendiumEnemiesPanel), typeof(CompendiumCursesPanel), typeof(CompendiumElitesPanel), typeof(CompendiumEnemyPacksPanel),
        typeof(CompendiumHexesPanel), typeof(CompendiumObjectButtonsPanel), typeof(FloatingTextPanel),
        typeof(TalentTooltipPanel), typeof(AbilityTooltipPanel), typeof(AdditionalInfoTooltipPanel), typeof(CombatStatTooltip),
        typeof(EnemyPackTooltipPanel), typeof(EnhancementTooltipStub), typeof(HexTooltipPanel), typeof(MasteryLevelTooltip),
        typeof(RelicTooltipPanel), typeof(ResourceTooltipPanel), typeof(ResourceDescriptionStub), typeof(TalentPackageTooltip),
        typeof(SlowFadePanel),
    };

    /// <summary>
    /// Builds the whole scene. Managers and level data come before the player and the UI, and the
    /// panels must exist before SetPanels and SetModePanels wire them.
    /// </summary>
    public static void Setup()
    {
        ResourcesData resources_data = GameAssets.ResourcesData; // built live: it reads the game's types, which find the persistent managers
        // The callback fills the root object it is handed, and every lookup below searches that
        // root's children, so only objects created inside this callback are found.
        SceneBuilder.Build("InGame", root =>
        {
            // The MainCamera tag lets Camera.main find this camera. Parenting with
            // worldPositionStays false keeps its local origin under the root.
            GameObject camera_object = new GameObject("Main Camera") { tag = "MainCamera" };
            camera_object.transform.SetParent(root.transform, false);
            Camera camera = camera_object.AddComponent<Camera>();
            // A single virtual camera with a Perlin noise channel. Being the only
            // CinemachineVirtualCamera under the root, it is the one the GetComponentInChildren
            // call below hands to CameraManager for shaking.
            SceneBuilder.Add<CinemachineVirtualCamera>(root, "CM vcam").gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
            SceneBuilder.Add<EventSystem>(root, "EventSystem");

            // A bare Transform child provides the GameManager object, and every manager type lands
            // on this one object.
            GameObject game_manager = SceneBuilder.Add<Transform>(root, "GameManager").gameObject;
            foreach (Type type in MANAGERS) game_manager.AddComponent(type);
            // Assigns the ResourcesData read before Build, so the manager receives that same
            // instance.
            game_manager.GetComponent<ResourcesManager>().ResourcesData = resources_data;
            // Six named colours, written as (name, colour) pairs and turned into ReferencedColour
            // entries in the same order. For example, the first becomes ReferenceName NiceGreen
            // with RGB 0.4, 0.85, 0.4.
            game_manager.GetComponent<ColourManager>().Colours = new[]
            {
                ("NiceGreen", new Color(0.4f, 0.85f, 0.4f)), ("NiceRed", new Color(0.9f, 0.35f, 0.35f)), ("NiceCyan", new Color(0.4f, 0.85f, 0.9f)),
                ("GeneralAbilities", new Color(0.55f, 0.7f, 1f)), ("NiceWhite", new Color(0.95f, 0.95f, 0.9f)), ("Completion", new Color(1f, 0.85f, 0.3f)),
            }.Select(c => new ReferencedColour { ReferenceName = c.Item1, Colour = c.Item2 }).ToList();
            // The input and camera managers share the one Camera created above.
            game_manager.GetComponent<InputManager>().MainCamera = camera;
            game_manager.GetComponent<CameraManager>().MainCamera = camera;
            game_manager.GetComponent<CameraManager>().CameraShakeVirtualCamera = root.GetComponentInChildren<CinemachineVirtualCamera>(true);

            // Level, loot and worlds are set up before the player and the UI. SetLevel also needs
            // the EnvironmentManager because each spawnpoint gets lane lights for it.
            SetLevel(root, game_manager.GetComponent<LevelManager>(), game_manager.GetComponent<EnvironmentManager>());
            SetLoot(game_manager.GetComponent<LootManager>());
            SetWorlds(root);

            // The player's animator, collider and sprite sit on the PlayerUnit object. The
            // Rigidbody2D is kinematic, so forces do not move it.
            GameObject player = SceneBuilder.Add<PlayerUnit>(root, "Player").gameObject;
            player.AddComponent<Animator>();
            player.AddComponent<CircleCollider2D>();
            player.AddComponent<SpriteRenderer>();
            player.AddComponent<Rigidbody2D>().isKinematic = true;
            player.AddComponent<AllIn1SpriteShader.AllIn1Shader>();

            // The canvas gets a scaler and is centred on screen. The UIManager then receives the
            // canvas, the camera to scale against and the MainArea group that parents every panel.
            Canvas canvas = SceneBuilder.Add<Canvas>(root, "Canvas");
            canvas.gameObject.AddComponent<CanvasScaler>();
            canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f); // an overlay canvas's root sits at the screen's centre
            UIManager ui_manager = game_manager.GetComponent<UIManager>();
            ui_manager.Canvas = canvas;
            ui_manager.CameraToScale = camera;
            // MainArea is a CanvasGroup child of the canvas, and every panel below is created
            // under it.
            ui_manager.MainArea = SceneBuilder.Add<CanvasGroup>(canvas.gameObject, "MainArea");
            // Creates one child per PANELS entry, named after the type. This must come before
            // SetPanels and SetModePanels, which find the panels by type.
            foreach (Type type in PANELS) SceneBuilder.Add<RectTransform>(ui_manager.MainArea.gameObject, type.Name).gameObject.AddComponent(type);
            // SetPanels runs first because it looks up the first TalentPackageChoicePanel under
            // the root before SetModePanels adds the EndPanel's own. That way the talent panel
            // gets the PANELS one.
            SetPanels(root);
            SetModePanels(root);
        });
    }

    /// <summary>
    /// Wires each panel's references, prefabs and buttons. Lookup order matters wherever a panel
    /// type is added again later, as with the talent tooltip panels placed on the run info page.
    /// </summary>
    private static void SetPanels(GameObject root)
    {
        SceneBuilder.LeaveEmpty(root.GetComponentInChildren<PausePanel>(true), nameof(PausePanel.EnterPanel));
        TalentPanel talent_panel = root.GetComponentInChildren<TalentPanel>(true);
        // A prefab that holds a CanvasGroup next to the TreeTalentStub, added in that order by
        // Prefab.
        talent_panel.TalentStubPrefab = Prefab<TreeTalentStub>(typeof(CanvasGroup));
        talent_panel.ShortTPiece = Connector<TPieceTalentConnector>();
        // Four connector fields share one TalentConnector prefab made by a single Connector call;
        // only the T-piece has its own connector type.
        talent_panel.ShortDirect = talent_panel.ShortXPiece = talent_panel.ShortCorner = talent_panel.LongDirect = Connector<TalentConnector>();
        talent_panel.DebuggingTalentTilePlacements = false;
        talent_panel.gameObject.AddComponent<TalentPanelGamepadInput>();
        // The viewport is the scroll rect's child and the content is the viewport's child.
        // contentPanel and the scroll rect's content are the same RectTransform.
        talent_panel.TalentScrollRect = SceneBuilder.Add<ScrollRect>(talent_panel.gameObject, "TalentScrollRect");
        talent_panel.TalentScrollRect.viewport = SceneBuilder.Add<RectTransform>(talent_panel.TalentScrollRect.gameObject, "Viewport");
        talent_panel.contentPanel = talent_panel.TalentScrollRect.content = SceneBuilder.Add<RectTransform>(talent_panel.TalentScrollRect.viewport.gameObject, "Content");
        // The Button helper gives the button a text child, which GetComponentInChildren then
        // returns as NextNightButtonText.
        Button next_night = Button(talent_panel.gameObject, "NextNightButton", talent_panel.OnOkPressed);
        talent_panel.NextNightButton = next_night.gameObject;
        talent_panel.NextNightButtonText = next_night.GetComponentInChildren<TMP_Text>();
        DayEndPanel day_end_panel = root.GetComponentInChildren<DayEndPanel>(true);
        Button(day_end_panel.gameObject, "DayEndContinueButton", day_end_panel.OnContinuePressed);
        // Each confirmation button calls the popup's own confirm or cancel handler.
        ConfirmationPopupPanel confirmation_panel = root.GetComponentInChildren<ConfirmationPopupPanel>(true);
        Button(confirmation_panel.gameObject, "ConfirmButton", confirmation_panel.ConfirmPressed);
        Button(confirmation_panel.gameObject, "CancelButton", confirmation_panel.CancelPressed);
        TalentPackageChoicePanel package_panel = root.GetComponentInChildren<TalentPackageChoicePanel>(true);
        package_panel.RespondToTalentPackageDiscovery = true;
        talent_panel.TalentPackageChoicePanel = package_panel; // not the EndPanel's own
        TalentChoicePanel talent_choice_panel = root.GetComponentInChildren<TalentChoicePanel>(true);
        // Three packages. Each iteration appends to every list in step, so index i of
        // ChoiceButtons, RerollButtons, TalentPackageStubParents and TalentPackageStubs belongs to
        // the same package, and index i of ChoiceOptions to the i-th talent choice.
        for (int i = 0; i < 3; i++)
        {
            GameObject package_parent = SceneBuilder.Add<RectTransform>(package_panel.gameObject, "TalentPackage" + i).gameObject;
            TalentPackageStub package_stub = SceneBuilder.Add<TalentPackageStub>(package_parent, "TalentPackageStub" + i);
            // The choose and reroll buttons call the package stub's handlers. Each also carries a
            // ButtonStub, and that ButtonStub is what the panel's lists hold.
            package_panel.ChoiceButtons.Add(Button(package_parent, "ChoosePackageButton" + i, package_stub.OnChooseClicked).gameObject.AddComponent<ButtonStub>());
            package_panel.RerollButtons.Add(Button(package_parent, "RerollPackageButton" + i, package_stub.OnRerollClicked).gameObject.AddComponent<ButtonStub>());
            package_panel.TalentPackageStubParents.Add(package_parent);
            package_panel.TalentPackageStubs.Add(package_stub);
            ClassLevelTalentChoiceStub choice_stub = SceneBuilder.Add<ClassLevelTalentChoiceStub>(talent_choice_panel.gameObject, "TalentChoice" + i);
            choice_stub.ChooseButton = Button(choice_stub.gameObject, "ChooseTalentButton" + i, choice_stub.OnChosen);
            // Each choice shows its talent through a TreeTalentStub child that has its own
            // CanvasGroup.
            choice_stub.TreeTalentStub = TalentStub(choice_stub.gameObject, "TreeTalentStub");
            talent_choice_panel.ChoiceOptions.Add(choice_stub);
        }
        TalentShopPanel shop_panel = root.GetComponentInChildren<TalentShopPanel>(true);
        // Four shop slots, each with a talent display, a buy button and a lock toggle wired to
        // that slot's own stub.
        for (int i = 0; i < 4; i++)
        {
            TalentShopStub shop_stub = SceneBuilder.Add<TalentShopStub>(shop_panel.gameObject, "TalentShopStub" + i);
            shop_stub.TalentStub = TalentStub(shop_stub.gameObject, "ShopTalent" + i);
            shop_stub.BuyButton = Button(shop_stub.gameObject, "BuyButton" + i, shop_stub.OnBuyButtonPressed);
            shop_stub.LockButton = Button(shop_stub.gameObject, "LockButton" + i, shop_stub.OnToggleLockButtonPressed);
            shop_panel.TalentShopStubs.Add(shop_stub);
        }
        shop_panel.RerollButton = Button(shop_panel.gameObject, "ShopRerollButton", shop_panel.OnRerollPressed);
        talent_panel.TalentTooltipPanel = talent_panel.GamepadTalentTooltipPanel = shop_panel.TalentTooltipPanel = root.GetComponentInChildren<TalentTooltipPanel>(true); // before the run info's own
        // The status effect panels are built once for this shared tooltip, so the talent panel,
        // its gamepad view and the shop all see the same set.
        talent_panel.TalentTooltipPanel.StatusEffectTooltipPanels = SceneBuilder.StatusEffectPanels(talent_panel.TalentTooltipPanel);
        AbilityTooltipPanel ability_tooltip = root.GetComponentInChildren<AbilityTooltipPanel>(true); // the tree's, for ability talents
        ability_tooltip.StatusEffectTooltipPanels = SceneBuilder.StatusEffectPanels(ability_tooltip);
        Button(shop_panel.gameObject, "ShopExitButton", shop_panel.OnExitPressed);
        PotionCraftingPanel potion_panel = root.GetComponentInChildren<PotionCraftingPanel>(true);
        potion_panel.PotionAbilityStub = TalentStub(potion_panel.gameObject, "PotionAbilityStub");
        // Fresh lists replace any earlier ones, so after the loop each holds exactly one entry per
        // herb value.
        potion_panel.CraftingIngredientStubs = new List<CraftingIngredientStub>();
        potion_panel.RecipeSlots = new List<CraftingRecipeStub>();
        // Runs from value 0 up to but not including HerbType.Length. The ingredient is named by
        // the herb's enum name and the slot by its number, so value 2 gives RecipeSlot2 with
        // SlotNumber 2.
        for (HerbType herb = 0; herb < HerbType.Length; herb++)
        {
            CraftingIngredientStub ingredient_stub = SceneBuilder.Add<CraftingIngredientStub>(potion_panel.gameObject, herb + "Ingredient");
            Button(ingredient_stub.gameObject, herb + "Button", ingredient_stub.OnCraftingIngredientButtonClicked);
            potion_panel.CraftingIngredientStubs.Add(ingredient_stub);
            CraftingRecipeStub recipe_slot = SceneBuilder.Add<CraftingRecipeStub>(potion_panel.gameObject, "RecipeSlot" + (int)herb);
            recipe_slot.SlotNumber = (int)herb;
            Button(recipe_slot.gameObject, "RecipeSlotButton" + (int)herb, recipe_slot.OnCraftingStubButtonClicked);
            potion_panel.RecipeSlots.Add(recipe_slot);
        }
        potion_panel.CraftingButton = Button(potion_panel.gameObject, "CraftButton", potion_panel.OnCraftPressed);
        Button(potion_panel.gameObject, "PotionExitButton", potion_panel.OnExitPressed);
        CoreTalentsGainedPanel core_talents_panel = root.GetComponentInChildren<CoreTalentsGainedPanel>(true);
        Button(core_talents_panel.gameObject, "CoreTalentsOkButton", core_talents_panel.OnOkPressed);
        // The continue and main menu buttons call the pause panel's handlers. Of these, only the
        // main menu button's object is kept on the panel.
        PausePanel pause_panel = root.GetComponentInChildren<PausePanel>(true);
        Button(pause_panel.gameObject, "ContinueButton", pause_panel.OnContinuePressed);
        pause_panel.MainMenuButton = Button(pause_panel.gameObject, "MainMenuButton", pause_panel.OnMainMenuPressed).gameObject;
        MainMenuScene.AddTabsAndRebinding(pause_panel);
        // The run info handler lives on an InGamePausePanelBehaviour added to the pause panel's
        // own object, not on PausePanel itself.
        pause_panel.RunInfoButton = Button(pause_panel.gameObject, "RunInfoButton", pause_panel.gameObject.AddComponent<InGamePausePanelBehaviour>().OnRunInfoButtonPressed).gameObject;
        StatisticsPanel statistics_panel = root.GetComponentInChildren<StatisticsPanel>(true);
        // The separator and both headers share one StatEntry prefab. The talent entries and their
        // total share one TalentStatEntry prefab, and the enemy entries and their total share one
        // EnemyStatEntry prefab.
        statistics_panel.SeperatorPrefab = statistics_panel.TalentHeaderPrefab = statistics_panel.EnemyHeaderPrefab = Prefab<StatEntry>();
        statistics_panel.TalentStatEntryPrefab = statistics_panel.TotalTalentStatEntryPrefab = Prefab<TalentStatEntry>();
        statistics_panel.EnemyStatEntryPrefab = statistics_panel.TotalEnemyStatEntryPrefab = Prefab<EnemyStatEntry>();
        // The chart buttons are kept as CanvasGroups added to the button objects, not as Buttons.
        statistics_panel.TalentsChartButton = Button(statistics_panel.gameObject, "TalentsChartButton", statistics_panel.OnTalentsChartShown).gameObject.AddComponent<CanvasGroup>();
        statistics_panel.EnemiesChartButton = Button(statistics_panel.gameObject, "EnemiesChartButton", statistics_panel.OnEnemyChartShown).gameObject.AddComponent<CanvasGroup>();
        Button(statistics_panel.gameObject, "ShowTalentTreeButton", statistics_panel.OnShowTalentTreePressed);
        // The health bar and floating text prefabs each hold a RectTransform plus the named
        // component.
        root.GetComponentInChildren<UnitOverlayPanel>(true).HealthBarPanelPrefab = Prefab<HealthBarPanel>();
        root.GetComponentInChildren<FloatingTextPanel>(true).FloatingTextPrefab = Prefab<TextMeshProUGUI>();
        ClanPanel clan_panel = root.GetComponentInChildren<ClanPanel>(true);
        // Each donate binding is an Image object that also carries a GamepadIconStub.
        clan_panel.DonateButtonBinding = SceneBuilder.Add<Image>(clan_panel.gameObject, "DonateButtonBinding").gameObject.AddComponent<GamepadIconStub>();
        clan_panel.Donate5ButtonBinding = SceneBuilder.Add<Image>(clan_panel.gameObject, "Donate5ButtonBinding").gameObject.AddComponent<GamepadIconStub>();
        clan_panel.NextRewardStub = TalentStub(clan_panel.gameObject, "NextRewardStub");
        // Ten reward displays, appended in order to TalentRewardStubs.
        for (int i = 0; i < 10; i++) clan_panel.TalentRewardStubs.Add(TalentStub(clan_panel.gameObject, "ClanRewardStub" + i));
        clan_panel.DonateButton = Button(clan_panel.gameObject, "DonateButton", clan_panel.DonateTrophy);
        clan_panel.DonateFiveButton = Button(clan_panel.gameObject, "DonateFiveButton", clan_panel.DonateFiveTrophies);
        Button(clan_panel.gameObject, "SkipClanButton", clan_panel.OnClanSkipped);
        IngredientChoicePanel ingredient_panel = root.GetComponentInChildren<IngredientChoicePanel>(true);
        ingredient_panel.IngredientChoiceStubA = SceneBuilder.Add<IngredientChoiceStub>(ingredient_panel.gameObject, "IngredientChoiceStubA");
        ingredient_panel.IngredientChoiceStubB = SceneBuilder.Add<IngredientChoiceStub>(ingredient_panel.gameObject, "IngredientChoiceStubB");
        Button(ingredient_panel.IngredientChoiceStubA.gameObject, "ChooseIngredientButtonA", ingredient_panel.IngredientChoiceStubA.OnChooseButtonClicked);
        Button(ingredient_panel.IngredientChoiceStubB.gameObject, "ChooseIngredientButtonB", ingredient_panel.IngredientChoiceStubB.OnChooseButtonClicked);
        // Ten placeholder sprites named Bar0 to Bar9. One list instance is given to both panels,
        // so a change made through either is seen by both.
        List<Sprite> bar_sprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "Bar" + i }).ToList();
        root.GetComponentInChildren<DayTimePanel>(true).BarSprites = root.GetComponentInChildren<PlayerStatsPanel>(true).BarSprites = bar_sprites;
        PlayerAbilityPanel ability_panel = root.GetComponentInChildren<PlayerAbilityPanel>(true); // the HUD's ability slots
        // Five HUD ability slots. Each is a Button object with an AbilityStub whose click calls
        // that stub, plus a ChargesStub child that holds the charge count text.
        for (int i = 0; i < 5; i++)
        {
            AbilityStub ability_stub = SceneBuilder.Add<Button>(ability_panel.gameObject, "AbilitySlot" + i).gameObject.AddComponent<AbilityStub>();
            ability_stub.GetComponent<Button>().onClick.AddListener(ability_stub.OnAbilityIconPressed);
            ability_stub.ChargesStub = SceneBuilder.Add<RectTransform>(ability_stub.gameObject, "ChargesStub").gameObject;
            ability_stub.ChargesRemainingDisplay = SceneBuilder.Add<TextMeshProUGUI>(ability_stub.ChargesStub, "ChargesRemainingDisplay");
            ability_panel.AbilityStubs.Add(ability_stub);
        }
        PlayerCombatStatsPanel combat_stats_panel = root.GetComponentInChildren<PlayerCombatStatsPanel>(true);
        combat_stats_panel.PrimaryCombatStatsParent = SceneBuilder.Add<RectTransform>(combat_stats_panel.gameObject, "PrimaryCombatStatsParent").gameObject;
        // The stubs are built under PrimaryCombatStatsParent, and the returned list is kept on the
        // panel.
        combat_stats_panel.CombatStatStubs = CombatStatStubs(combat_stats_panel.PrimaryCombatStatsParent);
        // Adds a second QuestPanel with QuestIndex 1 as a sibling of the first, under the same
        // parent. The lookup runs before the add, so it finds the PANELS one.
        SceneBuilder.Add<QuestPanel>(root.GetComponentInChildren<QuestPanel>(true).transform.parent.gameObject, "SecondQuestPanel").QuestIndex = 1;
        root.GetComponentInChildren<ComboPanel>(true).ComboLevelColors = new[] { Color.white, Color.yellow, new Color(1f, 0.6f, 0f), Color.red, Color.magenta, Color.cyan }; // a combo level each
        RunInfoPanel run_info = root.GetComponentInChildren<RunInfoPanel>(true); // its tabs, and a page of enemies, curses and talents
        run_info.Enemies = SceneBuilder.Add<RectTransform>(run_info.gameObject, "Enemies").gameObject;
        run_info.EnemyBonuses = SceneBuilder.Add<RectTransform>(run_info.gameObject, "EnemyBonuses").gameObject;
        run_info.Talents = SceneBuilder.Add<RectTransform>(run_info.gameObject, "Talents").gameObject;
        // Twelve of each kind: enemy stubs, curse panels and talent tooltip panels, each kind in
        // its own page object. These tooltips are created after the shared one was looked up, so
        // they do not affect that lookup.
        for (int i = 0; i < 12; i++)
        {
            SceneBuilder.Add<EnemyStub>(run_info.Enemies, "EnemyStub" + i);
            SceneBuilder.Add<DifficultyBonusPanel>(run_info.EnemyBonuses, "RunCursePanel" + i);
            TalentTooltipPanel talent_tooltip = SceneBuilder.Add<TalentTooltipPanel>(run_info.Talents, "RunTalentPanel" + i);
            talent_tooltip.StatusEffectTooltipPanels = SceneBuilder.StatusEffectPanels(talent_tooltip);
        }
        run_info.HexesParent = SceneBuilder.Add<RectTransform>(run_info.gameObject, "HexesParent").gameObject;
        run_info.RelicsParent = SceneBuilder.Add<RectTransform>(run_info.gameObject, "RelicsParent").gameObject;
        for (int i = 0; i < 5; i++) // a hex a rarity, a relic a class's relic slot
        {
            SceneBuilder.Add<HexTooltipPanel>(run_info.HexesParent, "RunHexPanel" + i);
            SceneBuilder.Add<RelicTooltipPanel>(run_info.RelicsParent, "RunRelicPanel" + i);
        }
        run_info.StatsTab = SceneBuilder.Add<CanvasGroup>(run_info.gameObject, "StatsTab");
        // The returned list is not kept, but the stubs still exist as children of StatsTab.
        CombatStatStubs(run_info.StatsTab.gameObject);
        // Each tab button is kept through a CanvasGroup added to the button's object.
        run_info.EnemiesTabButton = Button(run_info.gameObject, "EnemiesTabButton", run_info.OnEnemiesTabPressed).gameObject.AddComponent<CanvasGroup>();
        run_info.EnemyBonussesTabButton = Button(run_info.gameObject, "CursesTabButton", run_info.OnEnemyDifficultyBonusTabPressed).gameObject.AddComponent<CanvasGroup>();
        run_info.TalentTabButton = Button(run_info.gameObject, "TalentsTabButton", run_info.OnTalentsTabPressed).gameObject.AddComponent<CanvasGroup>();
        run_info.StatsTabButton = Button(run_info.gameObject, "StatsTabButton", run_info.OnStatsTabPressed).gameObject.AddComponent<CanvasGroup>();
        run_info.ChallengeTabButton = Button(run_info.gameObject, "ChallengeTabButton", run_info.OnChallengeTabPressed).gameObject.AddComponent<CanvasGroup>();
        run_info.HexesTabButton = Button(run_info.gameObject, "HexesTabButton", run_info.OnHexesTabPressed).gameObject.AddComponent<CanvasGroup>();
        run_info.RelicsTabButton = Button(run_info.gameObject, "RelicsTabButton", run_info.OnRelicsTabPressed).gameObject.AddComponent<CanvasGroup>();
        // The paging buttons for the talent and curse pages are kept as Buttons.
        run_info.ShowNextTalentsButton = Button(run_info.gameObject, "NextTalentsButton", run_info.OnShowNextTalentsPressed);
        run_info.ShowPreviousTalentsButton = Button(run_info.gameObject, "PreviousTalentsButton", run_info.OnShowPreviousTalentsPressed);
        run_info.ShowNextCursesButton = Button(run_info.gameObject, "NextCursesButton", run_info.OnShowNextCursesPressed);
        run_info.ShowPreviousCursesButton = Button(run_info.gameObject, "PreviousCursesButton", run_info.OnShowPreviousCursesPressed);
        // The EndPanel keeps the OK, retry and next mastery button objects. SetModePanels adds its
        // endless mode controls later.
        EndPanel end_panel = root.GetComponentInChildren<EndPanel>(true);
        end_panel.OkButton = Button(end_panel.gameObject, "OkButton", end_panel.OnOkPressed).gameObject;
        end_panel.RetryButton = Button(end_panel.gameObject, "RetryButton", end_panel.OnRetryPressed).gameObject;
        end_panel.NextMasteryButton = Button(end_panel.gameObject, "NextMasteryButton", end_panel.OnNextMasteryPressed).gameObject;
        // Finds the text child that the Button helper created under the next mastery button.
        end_panel.NextMasteryButtonText = end_panel.NextMasteryButton.GetComponentInChildren<TMP_Text>();
        // The class progress stub and its experience slider each get a CanvasGroup on their own
        // object.
        end_panel.ClassProgressStub = SceneBuilder.Add<ClassProgressStub>(end_panel.gameObject, "ClassProgressStub");
        end_panel.ClassProgressStub.gameObject.AddComponent<CanvasGroup>();
        // The overview and statistics tab buttons sit under StatisticsButtonsParent, which is a
        // CanvasGroup object.
        end_panel.StatisticsButtonsParent = SceneBuilder.Add<CanvasGroup>(end_panel.gameObject, "StatisticsButtonsParent").gameObject;
        end_panel.OverviewTabButton = Button(end_panel.StatisticsButtonsParent, "OverviewTabButton", end_panel.OnOverviewPressed).gameObject.AddComponent<CanvasGroup>();
        end_panel.StatisticsTabButton = Button(end_panel.StatisticsButtonsParent, "StatisticsTabButton", end_panel.OnStatisticsPressed).gameObject.AddComponent<CanvasGroup>();
        end_panel.ClassProgressStub.ClassExperienceBar = SceneBuilder.Add<Slider>(end_panel.ClassProgressStub.gameObject, "ClassExperienceBar");
        end_panel.ClassProgressStub.ClassExperienceBar.gameObject.AddComponent<CanvasGroup>();
    }

    // A connector prefab with one line image in each of its line lists
    private static T Connector<T>() where T : TalentConnector
    {
        // Builds a prefab named after T with a RectTransform and a T. Then, for every public field
        // of T whose type is exactly List<Image>, it adds one Image child named after the field to
        // that list. The list must already exist on the new component, since this code only adds
        // to it, and a field of a derived list type is not matched.
        return SceneBuilder.Prefab(typeof(T).Name, prefab =>
        {
            T connector = prefab.AddComponent<RectTransform>().gameObject.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(List<Image>)))
            {
                ((List<Image>)field.GetValue(connector)).Add(SceneBuilder.Add<Image>(prefab, field.Name));
            }
        }).GetComponent<T>();
    }

    // A stub for each combat stat, each shown while the class lists the stat
    private static List<CombatStatStub> CombatStatStubs(GameObject parent)
    {
        // Walks the CombatStat values in ascending order and skips the first one. It makes one
        // stub per remaining value, named after the value, with a text child of the same name.
        return Enum.GetValues(typeof(CombatStat)).Cast<CombatStat>().Skip(1).Select(stat =>
        {
            CombatStatStub stub = SceneBuilder.Add<CombatStatStub>(parent, stat + "Stub");
            stub.CombatStat = stat;
            stub.StatText = SceneBuilder.Add<TextMeshProUGUI>(stub.gameObject, stat.ToString());
            // The display style depends on the stat and falls back to Integer. For example, Range
            // gives Float, Lifesteal gives Percentage_Clamped, and a stat named in no arm is shown
            // as Integer.
            stub.DisplayStyle = stat switch
            {
                CombatStat.ReloadTime or CombatStat.ResourceRegeneration or CombatStat.HealthRegeneration => StatDisplayStyle.Seconds,
                CombatStat.CriticalStrikeRating or CombatStat.Lifesteal or CombatStat.ParryChance or CombatStat.CooldownReduction or CombatStat.AbilityCriticalStrikeChance
                    or CombatStat.Luck or CombatStat.Influence => StatDisplayStyle.Percentage_Clamped,
                CombatStat.AbilityPower or CombatStat.ExperienceGain or CombatStat.Size => StatDisplayStyle.Multiplier,
                CombatStat.AttackSpeed or CombatStat.Range or CombatStat.Knockback => StatDisplayStyle.Float,
                _ => StatDisplayStyle.Integer,
            };
            return stub;
        }).ToList();
    }

    /// <summary>
    /// A TreeTalentStub child with a CanvasGroup on the same object; the panels use it for their
    /// talent displays.
    /// </summary>
    private static TreeTalentStub TalentStub(GameObject parent, string name)
    {
        TreeTalentStub stub = SceneBuilder.Add<TreeTalentStub>(parent, name);
        stub.gameObject.AddComponent<CanvasGroup>();
        return stub;
    }

    /// <summary>
    /// Creates a Button child with an Image and a TextMeshProUGUI child named after the button plus
    /// Text, then adds on_click as a listener. Callers that need the label read it back with
    /// GetComponentInChildren.
    /// </summary>
    private static Button Button(GameObject parent, string name, UnityAction on_click)
    {
        Button button = SceneBuilder.Add<Button>(parent, name);
        button.gameObject.AddComponent<Image>();
        SceneBuilder.Add<TextMeshProUGUI>(button.gameObject, name + "Text");
        button.onClick.AddListener(on_click);
        return button;
    }

    /// <summary>
    /// Builds a prefab named after T: a RectTransform first, then each type in also in the given
    /// order, then T. It returns the T component from that prefab.
    /// </summary>
    private static T Prefab<T>(params Type[] also) where T : Component
    {
        return SceneBuilder.Prefab(typeof(T).Name, prefab =>
        {
            prefab.AddComponent<RectTransform>();
            foreach (Type type in also) prefab.AddComponent(type);
            prefab.AddComponent<T>();
        }).GetComponent<T>();
    }

    /// <summary>
    /// Creates the four spawnpoints with their lane lights and sorts every enemy prefab into one of
    /// three rosters. It also hands the LevelManager the specific enemy prefabs it holds by type.
    /// </summary>
    private static void SetLevel(GameObject root, LevelManager level_manager, EnvironmentManager environment_manager)
    {
        foreach (Direction direction in new[] { Direction.North, Direction.East, Direction.South, Direction.West })
        {
            Spawnpoint spawnpoint = SceneBuilder.Add<Spawnpoint>(root, direction + "Spawnpoint");
            // Each spawnpoint lies along its direction's vector, scaled by the lane distance for
            // that direction.
            spawnpoint.transform.position = (Vector3)InputManager.DirectionVectors[direction] * LevelManager.GetLaneDistanceForDirection(direction);
            // Adds two to the direction's number modulo four, turning it two steps round a cycle
            // of four; for example, 3 becomes (3 + 2) % 4 = 1.
            spawnpoint.FaceDirection = (Direction)(((int)direction + 2) % 4);
            level_manager.Spawnpoints.Add(spawnpoint);
            // Each spawnpoint gets one light per lane-light list, so after the loop every list
            // holds four lights in North, East, South, West order.
            foreach (List<Light2D> lights in new[] { environment_manager.EasyLaneLights, environment_manager.HardLaneLights, environment_manager.EternalNightmareLaneLights, environment_manager.EndlessModeLaneLights })
            {
                lights.Add(SceneBuilder.Add<Light2D>(spawnpoint.gameObject, "LaneLight"));
            }
        }
        // The Standard roster: the starters spawn from night 1, the Easy, Medium and Hard ones are unlocked by the curses of
        // nights 2, 6, 11 and 16 (LevelManager.EnemyAdditionsByDay), the rest only come from other enemies, packs and challenges
        foreach (EnemyUnit enemy in GameAssets.EnemyPrefabs)
        {
            // Starters go to CurrentEnemies, prefabs with no challenge level go to
            // NonUnlockableEnemies, and every other level goes to UnlockableEnemies.
            List<EnemySpawn> roster = enemy.ChallengeLevel == EnemyChallengeLevel.Starter ? level_manager.CurrentEnemies
                : enemy.ChallengeLevel == EnemyChallengeLevel.None ? level_manager.NonUnlockableEnemies : level_manager.UnlockableEnemies;
            roster.Add(new EnemySpawn { Enemy = enemy });
        }
        // Each cast needs GetEnemyPrefab to return an object of that type or a subtype; any other
        // type makes the cast throw.
        level_manager.MegaBlobPrefab = (Blob)GameAssets.GetEnemyPrefab(typeof(Blob));
        level_manager.LilBlobPrefab = (LilBlob)GameAssets.GetEnemyPrefab(typeof(LilBlob));
        level_manager.TreedleTwinPrefab = (TreedleTwin)GameAssets.GetEnemyPrefab(typeof(TreedleTwin));
        level_manager.SkelebobPrefab = (Skelebob)GameAssets.GetEnemyPrefab(typeof(Skelebob));
        level_manager.SkullPrefab = (Skull)GameAssets.GetEnemyPrefab(typeof(Skull));
        level_manager.FlyPrefab = (Fly)GameAssets.GetEnemyPrefab(typeof(Fly));
        level_manager.ApplePrefab = (Apple)GameAssets.GetEnemyPrefab(typeof(Apple));
        level_manager.MonchPrefab = (Monch)GameAssets.GetEnemyPrefab(typeof(Monch));
        level_manager.BarricadePrefab = (Barricade)GameAssets.GetEnemyPrefab(typeof(Barricade));
    }

    // A scenery per world, shown while it is chosen: the Demonic Conveyor Belt's butterflies, the Build-a-Beast Factory's robot and its pieces
    private static void SetWorlds(GameObject root)
    {
        // World creates a background named after the world type, and the butterfly controller
        // becomes its child.
        ButterflyController butterflies = SceneBuilder.Add<ButterflyController>(World(root, nameof(DemonicConveyorBeltWorld)).gameObject, nameof(ButterflyController));
        // The butterfly prefab holds a sprite renderer, a 2D light and the Butterfly component.
        butterflies.butterflyPrefab = SceneBuilder.Prefab(nameof(Butterfly), prefab =>
        {
            prefab.AddComponent<SpriteRenderer>();
            prefab.AddComponent<Light2D>();
            prefab.AddComponent<Butterfly>();
        });
        butterflies.targetPoints = new List<Transform>();
        // Six target points on a circle of radius 4, at angles of 0 to 5 radians; for example, i =
        // 1 gives about (2.16, 3.37). The position is set in world space after parenting.
        for (int i = 0; i < 6; i++)
        {
            Transform point = SceneBuilder.Add<Transform>(butterflies.gameObject, "ButterflyTarget" + i);
            point.position = new Vector3(Mathf.Cos(i), Mathf.Sin(i)) * 4;
            butterflies.targetPoints.Add(point);
        }
        GameObject factory = World(root, nameof(BuildABeastFactoryWorld)).gameObject;
        SceneBuilder.Add<ConstructedRobot>(factory, nameof(ConstructedRobot)).transform.position = new Vector3(-5, 5);
        // One piece per RobotPieceType value, each with a light child, placed at x = -7 plus the
        // value and y = 3. For example, value 2 lands at (-5, 3).
        foreach (RobotPieceType type in Enum.GetValues(typeof(RobotPieceType)))
        {
            RobotPiece piece = SceneBuilder.Add<RobotPiece>(factory, type + "RobotPiece");
            piece.PieceType = type;
            piece.transform.position = new Vector3(-7 + (int)type, 3);
            SceneBuilder.Add<Light2D>(piece.gameObject, "Light");
        }
    }

    /// <summary>
    /// Names the background by replacing World with Background in the type name, and stores the
    /// type name with World removed as the requirement reference. For example,
    /// BuildABeastFactoryWorld gives object BuildABeastFactoryBackground and reference
    /// BuildABeastFactory.
    /// </summary>
    private static WorldBackground World(GameObject root, string world_type)
    {
        WorldBackground background = SceneBuilder.Add<WorldBackground>(root, world_type.Replace("World", "Background"));
        background.WorldRequirementReference = world_type.Replace("World", "");
        return background;
    }

    // Waves mode's wave progress and end panels, the night's curses, and the EndPanel's ways into Endless and Endless Nightmare
    private static void SetModePanels(GameObject root)
    {
        // Both panels get PACKS_PER_WAVE entries. For each index, the progress panel gets three
        // icon images and the end panel one pack stub, appended in step so index i matches across
        // all four lists.
        WaveProgressPanel progress_panel = root.GetComponentInChildren<WaveProgressPanel>(true);
        WavesEndPanel waves_end_panel = root.GetComponentInChildren<WavesEndPanel>(true);
        for (int i = 0; i < WavesModeManager.PACKS_PER_WAVE; i++)
        {
            progress_panel.WaveIcons.Add(SceneBuilder.Add<Image>(progress_panel.gameObject, "WaveIcon" + i));
            progress_panel.WaveCompletionIcons.Add(SceneBuilder.Add<Image>(progress_panel.gameObject, "WaveCompletionIcon" + i));
            progress_panel.WaveBackingIcons.Add(SceneBuilder.Add<Image>(progress_panel.gameObject, "WaveBackingIcon" + i));
            // The backing icon just added at index i also carries a ButtonStub.
            progress_panel.WaveBackingIcons[i].gameObject.AddComponent<ButtonStub>();
            waves_end_panel.EnemyPackStubs.Add(SceneBuilder.Add<EnemyPackStub>(waves_end_panel.gameObject, "EnemyPackStub" + i));
        }
        // One hex stub per value in WaveHexThresholdsByRarity, named after that wave number, each
        // with a CanvasGroup. Count - 1 picks the stub just added.
        foreach (int wave in WavesModeManager.WaveHexThresholdsByRarity.Values)
        {
            waves_end_panel.HexStubs.Add(SceneBuilder.Add<HexStub>(waves_end_panel.gameObject, "HexStub" + wave));
            waves_end_panel.HexStubs[waves_end_panel.HexStubs.Count - 1].gameObject.AddComponent<CanvasGroup>();
        }
        Button(waves_end_panel.gameObject, "WavesEndContinueButton", waves_end_panel.OnContinuePressed);
        DayEndPanel day_end_panel = root.GetComponentInChildren<DayEndPanel>(true); // the night's two new curses, each on its own stub
        day_end_panel.DifficultyBonusPanel0 = SceneBuilder.Add<DifficultyBonusPanel>(day_end_panel.gameObject, "NightCursePanel0");
        day_end_panel.DifficultyBonusPanel1 = SceneBuilder.Add<DifficultyBonusPanel>(day_end_panel.gameObject, "NightCursePanel1");
        EndPanel end_panel = root.GetComponentInChildren<EndPanel>(true);
        // This button calls the EndPanel's selection handler. The select panel below holds one
        // button for each endless mode handler.
        end_panel.EndlessNightmareButton = Button(end_panel.gameObject, "EndlessNightmareButton", end_panel.OnEndlessModeSelectionPressed).gameObject;
        end_panel.EndlessModeSelectPanel = SceneBuilder.Add<Panel>(end_panel.gameObject, "EndlessModeSelectPanel");
        Button(end_panel.EndlessModeSelectPanel.gameObject, "EndlessModeButton", end_panel.OnEndlessModePressed);
        Button(end_panel.EndlessModeSelectPanel.gameObject, "EndlessNightmareModeButton", end_panel.OnEndlessNightmarePressed);
        // The class level-up choice after a run is the EndPanel's own (not the in-run one that answers package discoveries)
        end_panel.TalentPackageChoicePanel = SceneBuilder.Add<TalentPackageChoicePanel>(end_panel.gameObject, "EndTalentPackageChoicePanel");
        // Three packages for the EndPanel's own choice panel. Each has a choose button wired to
        // its stub, and only the parents and stubs lists are filled here.
        for (int i = 0; i < 3; i++)
        {
            GameObject package_parent = SceneBuilder.Add<RectTransform>(end_panel.TalentPackageChoicePanel.gameObject, "EndTalentPackage" + i).gameObject;
            TalentPackageStub package_stub = SceneBuilder.Add<TalentPackageStub>(package_parent, "EndTalentPackageStub" + i);
            Button(package_parent, "EndChoosePackageButton" + i, package_stub.OnChooseClicked);
            end_panel.TalentPackageChoicePanel.TalentPackageStubParents.Add(package_parent);
            end_panel.TalentPackageChoicePanel.TalentPackageStubs.Add(package_stub);
        }
        end_panel.EternalNightmarePanel = SceneBuilder.Add<Panel>(end_panel.gameObject, "EternalNightmarePanel");
        // The OK button calls the panel's Hide directly.
        Button(end_panel.EternalNightmarePanel.gameObject, "EternalNightmareOkButton", end_panel.EternalNightmarePanel.Hide);
    }

    /// <summary>
    /// Fills every non-public instance field of LootManager whose type is LootObject, or derives
    /// from it, with the component of that field's type on the loot prefab GameAssets returns for
    /// it. A new field of such a type is filled without changing this method, while public fields
    /// are left alone.
    /// </summary>
    private static void SetLoot(LootManager loot_manager)
    {
        foreach (FieldInfo field in typeof(LootManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(LootObject).IsAssignableFrom(f.FieldType)))
        {
            field.SetValue(loot_manager, GameAssets.GetLootPrefab(field.FieldType).GetComponent(field.FieldType));
        }
    }
}
