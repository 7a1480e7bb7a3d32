/*
 * Starts seeded in-game runs, brings them to the night-end talent tree, and checks what talents,
 * abilities, the shop, portals, packages, quests and clans do to the run's state.
 * StartAtTalentTree loads InGame directly from save values, while StartNinjaRun goes through the
 * menus with the DLC marked owned. ToTalentTree waits for the night's enemies, grants levels,
 * skips the night and waits until the tree takes input. PathTo finds a shortest route from the
 * bought talents to an unbought target, and BuyAlong buys that route position by position. xUnit
 * makes a new instance of the class for each test and disposes it afterwards, so the DLC mark is
 * removed after every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Shares the engine collection with MenuTests, so the two classes never run their tests at the
/// same time.
/// </summary>
[Collection("Engine")]
public class TalentTests : IDisposable
{
    // The AppId that DLCManager checks for Wave of Shadows, which the Steam stand-in owns only while a test marks it
    private static readonly AppId_t WAVE_OF_SHADOWS = new AppId_t(((Dictionary<DLCType, uint>)typeof(DLCManager)
        .GetField("DLCAppIDs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[DLCType.WaveOfShadows]);

    /// <summary>
    /// Runs after each test, including tests that never marked the DLC, so no later test sees it
    /// owned.
    /// </summary>
    public void Dispose() => SteamApps.UnmarkDlcOwnedForTest(WAVE_OF_SHADOWS);

    // A seeded Standard run of the class, at the first night's talent tree with the points of the levels gained
    private static RunManager StartAtTalentTree(string class_name, int levels_gained, int class_level = 1)
    {
        TestGame.Start();
        Engine.Frame();
        PlayerClass.RegenerateAllRunData(); // as the main menu does before a run
        PlayerClass player_class = PlayerClass.GetClassOfName(class_name);
        // Summing the first (class_level - 1) boundaries brings the class to class_level. For
        // example, class_level 10 adds the first nine boundaries, and the default of 1 adds
        // nothing.
        player_class.ClassData.AddExperience(PlayerClass.LevelExperienceBoundaries.Take(class_level - 1).Sum()); // a player who has played the class before
        player_class.ClassData.GetTalentPackageIDs(player_class, true);
        SaveManager.SetPreviouslySelectedClassType(class_name);
        SaveManager.SetPreviouslySelectedGameMode(GameMode.Standard);
        SceneManager.LoadScene("InGame");
        RunManager run_manager = Manager.Get<RunManager>();
        // The seed is set straight after the load request, before any frame runs. The tests that
        // look for talents at particular places on the tree depend on this fixed seed.
        run_manager.RunSeed = RunManager.SMALLEST_SEED;
        return ToTalentTree(run_manager, levels_gained);
    }

    // On from the first night to its talent tree, with the points of the levels gained
    private static RunManager ToTalentTree(RunManager run_manager, int levels_gained)
    {
        LevelManager level_manager = Manager.Get<LevelManager>();
        // Living enemies show the night is under way before it is skipped. The wait is limited to
        // 10 seconds.
        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Count > 0, 10f);
        // Each pass gives exactly the experience needed for the next level. One level gives one
        // point, as the first test asserts with TalentPointsRemaining equal to 1.
        for (int i = 0; i < levels_gained; i++) run_manager.GainExperience(run_manager.ExperienceForNextLevelUp, true);
        level_manager.SkipNight();
        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        // Waits for CanAcceptInput as well as Shown, because panels ignore input until then, as
        // the confirmation popup's Update does.
        TestGame.RunUntil(() => talent_panel.Shown && talent_panel.CanAcceptInput, 10f);
        Assert.True(talent_panel.Shown);
        return run_manager;
    }

    // The shortest way along the tree's connections from what is bought to the first talent that matches
    private static List<Talent> PathTo(Func<Talent, bool> target)
    {
        // Maps each reached talent to the talent it was reached from. The bought starting talents
        // map to null, which marks where a path begins.
        Dictionary<Talent, Talent> previous = new Dictionary<Talent, Talent>();
        Queue<Talent> queue = new Queue<Talent>(Manager.Get<TalentManager>().TalentsByPosition.Values.Where(t => t.Purchased));
        foreach (Talent talent in queue) previous[talent] = null;
        while (queue.Count > 0)
        {
            Talent talent = queue.Dequeue();
            // A bought talent that matches is not a goal, so the search goes on past it to an
            // unbought one.
            if (target(talent) && !talent.Purchased)
            {
                List<Talent> path = new List<Talent>();
                // Walks back to a bought start, inserting at the front, so the path runs from the
                // first unbought step to the target. For example, with A bought and A-B-C
                // connected, a target of C gives [B, C].
                for (; previous[talent] != null; talent = previous[talent]) path.Insert(0, talent);
                return path;
            }
            // Only talents not yet reached are queued, so each talent is queued once and is first
            // reached along a shortest route.
            foreach (Talent next in talent.Connections.Where(c => !previous.ContainsKey(c)))
            {
                previous[next] = talent;
                queue.Enqueue(next);
            }
        }
        // Returns null when no unbought talent matches within reach. The callers pass the result
        // straight to BuyAlong, Single or Last.
        return null;
    }

    private static void BuyAlong(List<Talent> path)
    {
        TalentManager talent_manager = Manager.Get<TalentManager>();
        // The positions are copied before buying starts, and each talent is looked up again by
        // position when it is bought.
        foreach (Vector2 position in path.Select(t => t.Position).ToList()) // (a talent may be rerolled on the way)
        {
            // The talent's indexed name is the failure message when a purchase is refused.
            Assert.True(talent_manager.TryPurchaseTalent(talent_manager.TalentsByPosition[position]), talent_manager.TalentsByPosition[position].GetIndexedName());
        }
        Engine.Frame();
    }

    [Fact]
    public void ClickingAStatTalentWithAPointRaisesItsStat()
    {
        RunManager run_manager = StartAtTalentTree("ArcherClass", 1);
        // Single means the Range Up talent must lie one step from what is already bought.
        Talent range_up = Assert.Single(PathTo(t => t is RangeUpTalent));
        float range = run_manager.CharacterSheet.BaseRange;
        Assert.Equal(1, run_manager.TalentPointsRemaining);
        CombatStatStub range_stub = Manager.Get<UIManager>().GetPanel<PlayerCombatStatsPanel>().CombatStatStubs.Single(s => s.CombatStat == CombatStat.Range);
        string range_shown = range_stub.StatText.text;

        Program.Click(range_up.GetIndexedName()); // the talent's stub on the tree
        Engine.Frame();

        Assert.True(range_up.Purchased);
        Assert.Equal(0, run_manager.TalentPointsRemaining);
        // Compared to three decimal places, since the range is a float.
        Assert.Equal(range + RangeUpTalent.ATTACK_RANGE_INCREASE, run_manager.CharacterSheet.BaseRange, 3);
        Assert.True(range_stub.isActiveAndEnabled); // the stats panel lists the class's stats, as they change
        Assert.NotEqual(range_shown, range_stub.StatText.text);
    }

    [Fact]
    public void ReturnWithPointsLeftAsksBeforeTheNextNight()
    {
        StartAtTalentTree("ArcherClass", 1);
        ConfirmationPopupPanel question = Manager.Get<UIManager>().GetPanel<ConfirmationPopupPanel>();
        LevelManager level_manager = Manager.Get<LevelManager>();

        // Return twice: the first leaves the night's summary and the second, with a point unspent,
        // opens the question.
        TestGame.Press(KeyCode.Return); // past the night's summary, to the tree
        TestGame.Press(KeyCode.Return);
        Assert.True(question.Shown);
        TestGame.Press(KeyCode.Return); // too soon after it opened to be its answer
        Assert.True(question.Shown);
        TestGame.Click("CancelButton"); // no: back to the tree
        Assert.False(question.Shown);
        Assert.True(Manager.Get<UIManager>().GetPanel<TalentPanel>().Shown);
        Assert.Equal(LevelPhase.PostDay, level_manager.CurrentLevelPhase);

        // Return reopens the question. The half second lets it start accepting input, so the next
        // Return answers yes.
        TestGame.Press(KeyCode.Return);
        Engine.RunSeconds(0.5f);
        TestGame.Press(KeyCode.Return); // yes
        TestGame.RunUntil(() => level_manager.CurrentLevelPhase != LevelPhase.PostDay, 3f);

        // Confirming moves the level out of PostDay into the next night's Countdown.
        Assert.Equal(LevelPhase.Countdown, level_manager.CurrentLevelPhase);
    }

    [Fact]
    public void AnAbilityTalentGivesAnAbilityThatItsKeyFires()
    {
        // Nine levels give nine points, enough to buy along the path to an ability talent.
        RunManager run_manager = StartAtTalentTree("ArcherClass", 9);
        List<Talent> path = PathTo(t => t is AbilityGainTalent);
        BuyAlong(path);
        Ability ability = ((AbilityGainTalent)path.Last()).AbilityToGain;
        int slot = Array.IndexOf(run_manager.CharacterSheet.Abilities, ability);
        // IndexOf returns -1 when the ability is missing, and slot 0 holds the core ability, so a
        // positive slot means the talent added a new ability.
        Assert.True(slot > 0);

        Program.Click("NextNightButton");
        LevelManager level_manager = Manager.Get<LevelManager>();
        TestGame.RunUntil(() => level_manager.CombatInProgress, 10f);
        int charges = ability.ChargesRemaining;
        // The key is held for one frame and then released. Slot 1 maps to Alpha2, just as Alpha1
        // fires slot 0 in the Alchemist test.
        Program.SetKey("Alpha" + (slot + 1), true);
        Engine.Frame();
        Program.SetKey("Alpha" + (slot + 1), false);

        Assert.True(ability.AbilityIsOnCooldown);
        Assert.Equal(charges - 1, ability.ChargesRemaining);
    }

    [Fact]
    public void TheAlchemistsCoreAbilityKeyThrowsItsPotion()
    {
        TestGame.StartRun("AlchemistClass");
        LevelManager level_manager = Manager.Get<LevelManager>();
        TestGame.RunUntil(() => level_manager.CombatInProgress, 10f);
        Ability potion = Assert.IsType<PotionLanceAbility>(Manager.Get<RunManager>().CharacterSheet.Abilities[0]); // Flaming Lance, the first core ability
        int charges = potion.ChargesRemaining;

        TestGame.Press(KeyCode.Alpha1);

        Assert.Equal(charges - 1, potion.ChargesRemaining);
        // A live attack flagged as an ability shows that the potion was really thrown.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Attack>(), a => a.IsAbility && !a.Dead);

        // His Greedy Portal doubles the charges of his potion abilities, and of no other
        RunManager run_manager = Manager.Get<RunManager>();
        MinesAbility mines = new MinesAbility();
        run_manager.AddAbility(mines);
        int mines_charges = mines.ChargesRemaining;
        // Charges are read again after the throw, just before Greedy Portal is added, so the
        // doubling is measured from the current count.
        charges = potion.ChargesRemaining;
        GreedyPortalTalent greedy_portal = new GreedyPortalTalent();
        greedy_portal.Initialise(-1);
        run_manager.AddTalentForFree(greedy_portal);
        Assert.Equal(2 * charges, potion.ChargesRemaining);
        Assert.Equal(mines_charges, mines.ChargesRemaining);
    }

    [Fact]
    public void TheShopBuysLocksAndRerollsForGold()
    {
        // Fifteen levels of points to reach Cash Out, and 300 gold to spend in the shop.
        RunManager run_manager = StartAtTalentTree("BanditClass", 15);
        run_manager.PlayerInstance.GainResource(300);
        BuyAlong(PathTo(t => t is CashOutTalent)); // learning Cash Out enters the shop
        TalentShopPanel shop_panel = Manager.Get<UIManager>().GetPanel<TalentShopPanel>();
        TestGame.RunUntil(() => shop_panel.CanAcceptInput, 3f);
        TalentShopContents shop = run_manager.TalentShopContents;
        Talent bought = shop.Talents[0], locked = shop.Talents[1], rerolled = shop.Talents[2];
        // Gold and price are read before buying. The check below requires the gold to drop by at
        // least the price.
        int gold = run_manager.PlayerInstance.Resource.CurrentValue, cost = shop.GetCostForTalent(bought);

        Program.Click("BuyButton0");
        Assert.True(bought.Purchased);
        Assert.Contains(bought, run_manager.CharacterSheet.PurchasedTalents);
        Assert.True(run_manager.PlayerInstance.Resource.CurrentValue <= gold - cost);
        // The bought talent's slot is left empty until the reroll.
        Assert.Null(shop.Talents[0]);
        gold = run_manager.PlayerInstance.Resource.CurrentValue;

        Program.Click("LockButton1");
        Program.Click("ShopRerollButton");

        // The reroll costs 5 gold, keeps the locked slot 1, replaces slot 2 and refills the empty
        // slot 0 with a shop or crafting talent.
        Assert.Equal(gold - 5, run_manager.PlayerInstance.Resource.CurrentValue);
        Assert.Same(locked, shop.Talents[1]);
        Assert.DoesNotContain(rerolled, shop.Talents);
        Assert.NotNull(shop.Talents[0]);
        Assert.True(shop.Talents[0].IsShopOrCraftingTalent);
    }

    [Fact]
    public void APortalTakesThePlayerToANewTree()
    {
        // Seventy levels give enough points to buy all the way to a portal.
        RunManager run_manager = StartAtTalentTree("ArcherClass", 70);
        TalentManager talent_manager = Manager.Get<TalentManager>();
        List<Talent> path = PathTo(t => t.IsPortal);
        BuyAlong(path);
        // The tree has changed once the current structure's default talent is an exit portal.
        TestGame.RunUntil(() => talent_manager.CurrentTalentStructure.DefaultTalent is ExitPortalTalent, 3f);

        // The portal is no longer in the new tree's index, but it stays among the run's bought
        // talents.
        Assert.DoesNotContain(path.Last(), talent_manager.TalentsByIndex.Values);
        Assert.True(talent_manager.CurrentTalentStructure.DefaultTalent.Purchased);
        Assert.Contains(talent_manager.CurrentTalentStructure.DefaultTalent, talent_manager.TalentsByPosition.Values);
        Assert.True(talent_manager.TalentsByPosition.Count > 100);
        Assert.Contains(path.Last(), run_manager.CharacterSheet.PurchasedTalents);

        // A transition's completion may begin the next one: the screen is covered, then shown again
        TransitionManager transition_manager = Manager.Get<TransitionManager>();
        CanvasGroup cover = transition_manager.TestTransitioner.GetComponent<CanvasGroup>(); // the scene's one transitioner
        Engine.RunSeconds(1.5f); // the portal's own transition ends
        // The callback begins a second transition when the first completes, so the cover must
        // reach full alpha and then return to zero.
        transition_manager.BeginOrProgressTransition(() => transition_manager.BeginOrProgressTransition());
        TestGame.RunUntil(() => cover.alpha == 1f, 3f);
        TestGame.RunUntil(() => cover.alpha == 0f, 3f);
        Assert.Equal(0f, cover.alpha);
    }

    [Fact]
    public void ADiscoveredPackageCanBeRerolledAndChosenAndItsTalentsJoinThePools()
    {
        // Class level 10 and sixteen levels of points are needed to reach a package-discovery
        // talent.
        RunManager run_manager = StartAtTalentTree("ArcherClass", 16, 10);
        PlayerClassRunData run_data = run_manager.CharacterClass.RunData;
        BuyAlong(PathTo(t => t is DiscoverTalentPackageTalent));
        TalentPackageChoicePanel package_panel = Manager.Get<UIManager>().GetPanel<TalentPackageChoicePanel>();
        TestGame.RunUntil(() => package_panel.CanAcceptInput, 3f);
        TalentPackage rerolled = run_data.NextTalentPackageChoice[1];
        Program.Click("RerollPackageButton1");
        // Rerolling slot 1 replaces its package with one that appears in no slot.
        Assert.NotSame(rerolled, run_data.NextTalentPackageChoice[1]);
        Assert.DoesNotContain(rerolled, run_data.NextTalentPackageChoice);
        rerolled = run_data.NextTalentPackageChoice[1];
        // A second click on the same slot leaves its package unchanged.
        Program.Click("RerollPackageButton1"); // each slot rerolls once
        Assert.Same(rerolled, run_data.NextTalentPackageChoice[1]);
        TestGame.Press(KeyCode.Return); // the choice holds the next night back
        Assert.Equal(LevelPhase.PostDay, Manager.Get<LevelManager>().CurrentLevelPhase);
        TalentPackage package = run_data.NextTalentPackageChoice[0];
        Assert.DoesNotContain(package, run_data.ActiveTalentPackages);

        // Choosing slot 0 moves that package into the run's active packages.
        Program.Click("ChoosePackageButton0");

        Assert.Contains(package, run_data.ActiveTalentPackages);
    }

    // With Wave of Shadows owned the class select shows the Ninja left of the Archer; a seeded run of it, begun there
    private static RunManager StartNinjaRun()
    {
        // The DLC is marked owned before the game starts, so the class select includes the Ninja.
        // Dispose removes the mark.
        SteamApps.MarkDlcOwnedForTest(WAVE_OF_SHADOWS);
        TestGame.Start();
        Engine.RunSeconds(3f);
        TestGame.Press(KeyCode.Return);
        Engine.RunSeconds(1.5f);
        TestGame.Click("LeftButton");
        // With the DLC owned, the standard-mode button begins the run in place of BeginRunButton.
        TestGame.Click("BeginStandardButton"); // the DLC's choice of modes
        TestGame.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 3f);
        RunManager run_manager = Manager.Get<RunManager>();
        // The seed is set only after InGame has become the active scene, unlike StartAtTalentTree.
        run_manager.RunSeed = RunManager.SMALLEST_SEED;
        Assert.IsType<NinjaClass>(run_manager.CharacterClass);
        return run_manager;
    }

    [Fact]
    public void ANinjaQuestShowsItsProgressAndItsCompletionGivesTrophiesAndANewQuest()
    {
        RunManager run_manager = StartNinjaRun();
        Quest quest = run_manager.CurrentQuest;
        QuestPanel quest_panel = Manager.Get<UIManager>().GetPanel<QuestPanel>();
        TestGame.RunUntil(() => quest.QuestProgressRatio > 0, 30f, true);
        Engine.Frame();
        Assert.True(quest_panel.Shown);
        Assert.Equal(quest.QuestProgress, quest_panel.QuestProgress.text);
        // No trophies are held before the first quest is completed.
        Assert.Equal(0, run_manager.PlayerInstance.Resource.CurrentValue);

        TalentPanel talent_panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        // Stops at whichever comes first, the quest's completion or the night's end at the tree.
        TestGame.RunUntil(() => run_manager.QuestsComplete > 0 || talent_panel.CanAcceptInput, 60f, true);
        if (run_manager.QuestsComplete == 0) // the first night has too few enemies for twenty kills
        {
            TestGame.Click("NextNightButton");
            TestGame.Click("ConfirmButton"); // leaving the talent points unspent
            TestGame.RunUntil(() => run_manager.QuestsComplete > 0, 60f, true);
        }

        Assert.Equal(1, run_manager.QuestsComplete);
        Assert.True(run_manager.PlayerInstance.Resource.CurrentValue > 0);
        // The quest that follows the completed one is of a different type.
        Assert.NotEqual(quest.GetType(), run_manager.CurrentQuest.GetType());

        // With Charisma's second quest, the first completed again and again gets a quest unlike both
        CharismaTalent charisma = new CharismaTalent();
        charisma.Initialise(-1);
        run_manager.AddTalentForFree(charisma);
        Engine.Frame();
        // Regenerating the first quest five times checks repeatedly that it never matches the
        // second quest's type.
        for (int i = 0; i < 5; i++)
        {
            run_manager.GenerateNewQuest(0); // as the completion of the first quest does
            Assert.NotEqual(run_manager.CurrentSecondQuest.GetType(), run_manager.CurrentQuest.GetType());
        }
    }

    [Fact]
    public void BlessingGivesEachCommonTalentAtTheEndOfTheNextNightOnly()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        RunManager run_manager = Manager.Get<RunManager>();
        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Count > 0, 10f);
        BlessingTalent blessing = new BlessingTalent();
        blessing.Initialise(-1);
        run_manager.AddTalentForFree(blessing);
        // The expected count is the talents already bought plus every common talent the class
        // allows.
        int talents = run_manager.CharacterSheet.PurchasedTalents.Count + run_manager.CharacterClass.GetAllAllowedCommonTalents().Count;

        ToTalentTree(run_manager, 0);

        // The count holds after the next night, so Blessing gave the talents at the first night's
        // end and not again.
        Assert.Equal(talents, run_manager.CharacterSheet.PurchasedTalents.Count);

        TestGame.Click("NextNightButton");
        TestGame.Click("ConfirmButton"); // leaving the talent points unspent
        ToTalentTree(run_manager, 0);

        Assert.Equal(talents, run_manager.CharacterSheet.PurchasedTalents.Count);
    }

    [Fact]
    public void RecallUsesTheLastAbilityAgainInEveryNight()
    {
        LevelManager level_manager = TestGame.StartRun("ArcherClass");
        RunManager run_manager = Manager.Get<RunManager>();
        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Count > 0, 10f);
        RecallTalent recall = new RecallTalent();
        recall.Initialise(-1);
        run_manager.AddTalentForFree(recall);
        Ability ability = run_manager.CharacterSheet.AbilityList[0];
        int recalled = 0;
        // Counts each ability use that comes from a talent, which is how the recall shows itself.
        run_manager.OnAbilityUsedFromTalent.AddListener(used => recalled++);

        ability.Activate(false, false, false);
        TestGame.RunUntil(() => recalled > 0, 6f);
        ToTalentTree(run_manager, 0);
        // Six seconds covers the recall due after the night's end.
        Engine.RunSeconds(6f); // the recall due after the night's end finds none in progress
        TestGame.Click("NextNightButton");
        TestGame.RunUntil(() => level_manager.NightInProgress, 10f);
        // The counter is reset for the second night, so exactly one recall is expected for one
        // use.
        recalled = 0;
        ability.Activate(false, false, false);
        TestGame.RunUntil(() => recalled > 0, 6f);

        Assert.Equal(1, recalled);
    }

    [Fact]
    public void LearningCriticalMassShowsTheNinjaHisAbilityPower()
    {
        RunManager run_manager = StartNinjaRun();
        CombatStatStub ability_power = Manager.Get<UIManager>().GetPanel<PlayerCombatStatsPanel>().CombatStatStubs.Single(s => s.CombatStat == CombatStat.AbilityPower);
        TestGame.RunUntil(() => Manager.Get<LevelManager>().CombatInProgress, 10f);
        // Ability power is hidden until a talent makes it relevant.
        Assert.False(ability_power.gameObject.activeSelf);
        CriticalMassTalent critical_mass = new CriticalMassTalent();
        critical_mass.Initialise(-1);

        run_manager.AddTalentForFree(critical_mass);

        Assert.True(ability_power.gameObject.activeSelf);

        // Bombardment gives the reload speed that its description promises
        BombardmentTalent bombardment = new BombardmentTalent();
        bombardment.Initialise(-1);
        float reload_time = run_manager.CharacterSheet.ReloadTime;
        Assert.Contains("gain 2% Reload Speed", bombardment.GetDisplayDescription()); // a clip of 5, one more than 4
        run_manager.AddTalentForFree(bombardment);
        // A 2% reload speed gain multiplies the reload time by 0.98, compared to four decimal
        // places.
        Assert.Equal(reload_time * 0.98f, run_manager.CharacterSheet.ReloadTime, 4);
        Assert.Contains("gain 2% Reload Speed", bombardment.GetDisplayDescription());
    }

    [Fact]
    public void ABasicAttackThroughAMoltenShardPrismDealsMoreDamageAndSetsItsTargetBurning()
    {
        RunManager run_manager = StartNinjaRun();
        LevelManager level_manager = Manager.Get<LevelManager>();
        TestGame.RunUntil(() => level_manager.CombatInProgress, 10f);
        // Damage 2 keeps shots from killing the target, so burning can be seen on a living enemy.
        run_manager.CharacterSheet.AttackDamage = 2; // shots that leave a Googly (7 health) standing
        MoltenShardAbility molten_shard = new MoltenShardAbility();
        // Casting lanes 0 to 3 to Direction places a prism from each of the four directions, so
        // attacks from any side pass one.
        for (int lane = 0; lane < 4; lane++) molten_shard.ForceUseFromDirection((Direction)lane);
        int damage = 0;
        // Keeps the damage of the most recent shot to strike a prism.
        run_manager.OnPrismStruck.AddListener(shot => damage = shot.Damage);

        TestGame.RunUntil(() => level_manager.LivingEnemyUnits.Any(e => e.CurrentStatusEffects.Any(s => s is BurningStatusEffect)), 30f, true);

        // The expected damage is the base 2 plus the rounded prism bonus. For example, a
        // multiplier of 1.5 gives 2 + 3 = 5.
        Assert.Equal(2 + Mathf.RoundToInt(2 * run_manager.CharacterSheet.PrismDamageMultiplier), damage);
        Assert.Contains(level_manager.LivingEnemyUnits, e => e.CurrentStatusEffects.Any(s => s is BurningStatusEffect));
    }

    [Fact]
    public void ATrophyDonatedToAClanRaisesItsReputationAndGrantsItsTalent()
    {
        // Ten levels of points to reach a clan visit on the Ninja's tree.
        RunManager run_manager = ToTalentTree(StartNinjaRun(), 10);
        List<Talent> path = PathTo(t => t is VisitClanTalent);
        // Gained before buying, so a trophy is available to donate.
        run_manager.PlayerInstance.GainResource(1); // a trophy, as a quest gives
        BuyAlong(path);
        Clan clan = ((VisitClanTalent)path.Last()).TargetClan;
        // The next reward is read before donating, since donating changes which reward comes next.
        Talent reward = clan.GetNextReward();
        ClanPanel clan_panel = Manager.Get<UIManager>().GetPanel<ClanPanel>();
        TestGame.RunUntil(() => clan_panel.CanAcceptInput, 3f);
        int trophies = run_manager.PlayerInstance.Resource.CurrentValue;

        TestGame.Click("DonateButton");

        // One donation brings the clan to reputation level 1 and adds its reward talent.
        Assert.Equal(1, clan.GetCurrentReputationLevel(out _));
        Assert.Contains(reward, run_manager.CharacterSheet.PurchasedTalents);
        Assert.Equal(trophies - 1, run_manager.PlayerInstance.Resource.CurrentValue);
        TestGame.Click("SkipClanButton");
        // Skipping closes the clan panel.
        Assert.True(clan_panel.Hidden);
    }
}
