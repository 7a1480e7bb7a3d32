/*
 * Turns gameplay events from the other managers, the player unit and SaveManager into achievement
 * progress, compendium discoveries and per-run statistics. Awake subscribes a handler to each
 * event source, and the handlers update counters and flags on this object before passing values to
 * AchievementsManager as either a set value or an increment. Counters come in night, wave, shop,
 * basic-attack and run scopes, and the matching completion or exit handler resets each scope. The
 * "Failed" flags are raised during a run and read only when a challenge is completed. SlowUpdate
 * polls state that has no event, such as Eternal Nightmare time and butterflies collected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds its own state and subscribes in Awake, so each sibling manager it fetches must be
/// available through Manager.Get when this Awake runs.
/// </summary>
public class StatisticsManager : Manager
{
    /// <summary>
    /// Counts enemy hits on the player for the run. Zero at run completion unlocks FLAWLESS, and
    /// also PRISTINE at mastery 10 or higher.
    /// </summary>
    public int RunTotalHitsTaken;
    /// <summary>
    /// Counts non-trait, non-ability talents bought this run. While it stays 0, each completed
    /// night or wave extends the "without learning a talent" streaks.
    /// </summary>
    public int RunTalentsLearnt;
    /// <summary>
    /// Counts parries since the last enemy hit or night end. Damage from an enemy sets it back to
    /// 0, and so does OnNightComplete.
    /// </summary>
    public int ParryStreak;
    /// <summary>
    /// Grows by one for each night a Summoner completes. Any non-basic-attack Helper attack sets it
    /// back to 0.
    /// </summary>
    public int NightsSurvivedWithoutNonSnail;
    public int NightsSurvivedWithoutLearningTalent;
    public int WavesSurvivedWithoutLearningTalent;
    /// <summary>
    /// Counts ability uses over the whole run. MUNDANE unlocks only if it is still zero when the
    /// run completes.
    /// </summary>
    public int RunAbilitiesUsed;
    public int RunTalentPackageDiscoveries;
    public int RunEnemiesConfused;
    public int RunEnemiesKilledWithOrbitals;
    public int RunSkelebobsKilled;
    public int RunSacrificeTalentsActivated;
    public int RunClanTalentsLearnt;

    /// <summary>
    /// Class flags are set together in OnClassSet from the run's CharacterClass, so at most one of
    /// them is true. Handlers read them to limit class-specific achievements.
    /// </summary>
    public bool IsArcher;
    public bool IsWizard;
    public bool IsWarrior;
    public bool IsSummoner;
    public bool IsBandit;
    public bool IsAlchemist;
    public bool IsNinja;

    /// <summary>
    /// Night-scoped counters. OnNightComplete clears them, but only outside Waves mode, because in
    /// Waves mode that handler passes control to OnWaveComplete and returns early.
    /// </summary>
    public int NightBasicAttacksFired;
    public int NightAbilitiesUsed;
    public int NightLootCollected;
    public int NightChargeAbilitiesUsed;
    public int NightAxesThrown;
    public int NightTalentsLearnt;
    public int NightRareTalentsLearntAsWizard;
    public int NightBountiesComplete;
    public int NightResourcesSpent;
    public int NightBurningExplosions;
    public int NightShopsEntered;
    public int NightEarlyLevelUps;
    public int NightAlchemyTalentsLearnt;
    public int NightBlobsSummoned;
    public int NightDamageTaken;
    public int NightWeaponsThrown;

    /// <summary>
    /// Wave-scoped values. OnWaveComplete clears them once it has read them. The two rarity flags
    /// are raised by OnPackSpawned.
    /// </summary>
    public int WaveBossesDefeated;
    public bool WaveContainsLegendary;
    public bool WaveContainsMythic;

    /// <summary>
    /// Per-shop-visit rarity counters that BOOSTER_PACK reads. OnShopExit zeroes them, so all three
    /// rarities have to be learnt in one visit.
    /// </summary>
    public int ShopCommonTalentsLearnt;
    public int ShopRareTalentsLearnt;
    public int ShopEpicTalentsLearnt;

    /// <summary>
    /// Challenge conditions that are broken during play. OnChallengeCompleted unlocks each matching
    /// achievement only while its flag is still false, and nothing in this class sets them back to
    /// false.
    /// </summary>
    public bool FearlessFailed;
    public bool RulesAreRulesFailed;
    public bool SteadyFailed;
    public bool GetSmushedFailed;
    public bool EndageredFailed;
    public bool LastDropFailed;
    public bool RazorSharpFailed;

    /// <summary>
    /// Keyed by talent display name. Purchases raise Count and procs raise ProcCount in the same
    /// entry, so whichever comes first creates it.
    /// </summary>
    public Dictionary<string, TalentStatistics> TalentStatisticsByName = new Dictionary<string, TalentStatistics>();
    /// <summary>
    /// Keyed by enemy Name. Kills raise Deaths and hits on the player raise Hits in a shared entry.
    /// </summary>
    public Dictionary<string, EnemyStatistics> EnemyStatisticsByName = new Dictionary<string, EnemyStatistics>();

    /// <summary>
    /// Display names of abilities gained this run, used to spot a repeat, which fails ENDANGERED.
    /// </summary>
    private List<string> RunAbilitiesLearnt = new List<string>();
    /// <summary>
    /// Invention abilities an Archer used this night, compared by reference, so a second use of the
    /// same ability object does not grow the count.
    /// </summary>
    public List<Ability> NightUniqueInventionAbilitiesUsed = new List<Ability>();
    public List<string> NightEnemyTypesShrunk = new List<string>();
    /// <summary>
    /// Strike ability names and wand talent references seen during the current manual basic attack.
    /// OnManualBasicAttackComplete clears both so the next attack starts from zero.
    /// </summary>
    public List<string> BasicAttackStrikes = new List<string>();
    public List<string> BasicAttackWandTalents = new List<string>();

    /// <summary>
    /// Length of the current run of consecutive identical rare talents. Only rare purchases touch
    /// this chain, so talents of other rarities in between do not break it.
    /// </summary>
    public int MostRecentRareTalentChain;
    public string MostRecentRareTalentName = "";

    /// <summary>
    /// Type lists filled in Awake. Discovery is recorded only for objects whose exact runtime type
    /// appears in the matching list.
    /// </summary>
    private List<System.Type> discoverableTalentAndAbilityTypes = new List<System.Type>();
    private List<System.Type> discoverablePortalTypes = new List<System.Type>();
    private List<System.Type> discoverableEnemyTypes = new List<System.Type>();
    private List<System.Type> discoverableCurseTypes = new List<System.Type>();

    private TalentManager talentManager;
    private LevelManager levelManager;
    private RunManager runManager;
    private CombatManager combatManager;
    private AchievementsManager achievementsManager;
    private LootManager lootManager;
    private ChallengeManager challengeManager;
    private EndlessNightmareManager endlessNightmareManager;
    private WorldManager worldManager;
    private WavesModeManager wavesModeManager;
    private EnvironmentManager environmentManager;
    private PlayerUnit playerUnit;

    /// <summary>
    /// Thresholds for the cross-class counts: Eternal Nightmare seconds, Endless Mode nights and
    /// Waves Mode waves that each class must reach.
    /// </summary>
    private const int ETERNAL_NIGHTMARE_120_SECONDS = 120, ENDLESS_MODE_30_NIGHTS = 30, WAVES_MODE_40_WAVES = 40;

    protected override void Awake()
    {
        // The discoverable type lists are filled before any subscription, so any handler that
        // checks them sees complete lists.
        base.Awake();

        discoverableTalentAndAbilityTypes = StatisticsUtility.GetAllTalentAndAbilityTypes();
        discoverableCurseTypes = StatisticsUtility.GetAllCurseTypes();
        discoverableEnemyTypes = StatisticsUtility.GetAllEnemyTypes();
        discoverablePortalTypes = StatisticsUtility.GetAllPortalTypes();

        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();

        talentManager = Manager.Get<TalentManager>();
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
        talentManager.OnTalentPurchased.AddListener(OnTalentPurchasedFromTreeOrShop);
        talentManager.OnTalentProcced.AddListener(OnTalentProcced);

        levelManager = Manager.Get<LevelManager>();
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
        levelManager.OnNightPreComplete.AddListener(OnNightPreComplete);
        levelManager.OnEnemyDifficultyBonusAdded.AddListener(OnEnemyDifficultyBonusAdded);

        runManager = Manager.Get<RunManager>();
        runManager.OnTalentLearntFromShop.AddListener(OnTalentPurchasedFromTreeOrShop);
        runManager.OnNewTalentPackageDiscovery.AddListener(OnTalentPackageDiscovered);
        runManager.OnTalentPackageLearnt.AddListener(OnTalentPackageLearnt);
        runManager.OnTalentLearntFromClan.AddListener(OnTalentLearntFromClan);
        runManager.OnPrismStruck.AddListener(OnPrismStruck);

        worldManager = Manager.Get<WorldManager>();

        wavesModeManager = Manager.Get<WavesModeManager>();
        wavesModeManager.OnPackSpawned.AddListener(OnPackSpawned);

        environmentManager = Manager.Get<EnvironmentManager>();
        environmentManager.OnRobotCompleted.AddListener(OnRobotComplete);

        // This listens on the player instance before playerUnit is cached below. Both refer to
        // runManager.PlayerInstance as it is when Awake runs.
        runManager.PlayerInstance.OnDamageTakenFromEnemyUnit.AddListener(OnDamageTakenFromEnemyUnit);

        // The class may already be chosen before this manager wakes. In that case the flags and
        // character sheet listeners are set up at once, otherwise they wait for OnClassSet.
        if (runManager.ClassIsSet)
            OnClassSet();
        else
            runManager.OnClassSet.AddListener(OnClassSet);

        runManager.OnComboLevelIncreased.AddListener(OnComboLevelIncreased);
        runManager.OnClassSet.AddListener(AddAllTraits);
        runManager.OnRunComplete.AddListener(OnRunComplete);
        // OnRunEnded is attached to both run completion and player death, so class levels and
        // unlocks are pushed whichever way the run finishes.
        runManager.OnRunComplete.AddListener(OnRunEnded);
        runManager.OnPlayerDied.AddListener(OnRunEnded);

        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
        runManager.OnAbilityUseStarted.AddListener(OnAbilityUseStarted);
        runManager.OnAbilityUsedFromTalent.AddListener(OnAbilityUsedFromTalent);
        runManager.OnAbilityGained.AddListener(OnAbilityGained);
        runManager.OnDuplicateAbilityGained.AddListener(OnDuplicateAbilityGained);

        runManager.OnResourceAdded.AddListener(OnResourceAdded);
        runManager.OnPlayerParry.AddListener(OnPlayerParry);
        runManager.OnPlayerLevelUp.AddListener(OnPlayerLevelUp);

        runManager.OnShopRerolled.AddListener(OnShopRerolled);
        // The shop talent event also drives OnTalentPurchasedFromTreeOrShop, registered above.
        // This handler adds the per-shop rarity counts and Bandit shop checks.
        runManager.OnTalentLearntFromShop.AddListener(OnTalentLearntFromShop);
        runManager.OnShopExit.AddListener(OnShopExit);
        runManager.OnShopEntered.AddListener(OnShopEntered);

        runManager.OnHerbAdded.AddListener(OnHerbAdded);
        runManager.OnPotionAbilityCrafted.AddListener(OnPotionCrafted);
        runManager.OnAbilityRecrafted.AddListener(OnPotionAbilityRecrafted);
        runManager.OnAbilityGainedCharges.AddListener(OnAbilityGainedCharges);
        runManager.OnPotionCraftingEntered.AddListener(OnPotionCraftingEntered);

        runManager.OnBarricadeIsOffscreen.AddListener(OnBarricadeOffscreen);

        runManager.OnGhostPistolFired.AddListener(OnGhostPistolFired);

        playerUnit = runManager.PlayerInstance;
        // Basic-attack listeners feed the night arrow count, the Bandit shot count and the
        // clearing of the per-attack strike and wand lists.
        playerUnit.OnBasicAttack.AddListener(OnBasicAttack);
        playerUnit.OnManualBasicAttackComplete.AddListener(OnManualBasicAttackComplete);
        playerUnit.OnAnyBasicAttackInProgress.AddListener(OnBasicAttackInProgress);

        combatManager = Manager.Get<CombatManager>();
        combatManager.OnAttackHit.AddListener(OnAttackHit);
        combatManager.OnAttackKilled.AddListener(OnAttackKilled);
        combatManager.OnAttackPostFired.AddListener(OnAttackPostFired);
        combatManager.OnStatusEffectDealtDamage.AddListener(OnStatusEffectDealsDamage);
        combatManager.OnBurningStatusEffectExplosion.AddListener(OnBurningStatusEffectExplosion);
        combatManager.OnStatusEffectApplied.AddListener(OnStatusEffectApplied);
        combatManager.OnHelperPetted.AddListener(OnHelperPetted);
        combatManager.OnUniqueGameplayObjectUsed.AddListener(OnUniqueGameplayObjectUsed);
        combatManager.OnStrikeEnhancedBasicAttack.AddListener(OnStrikeEnhancedBasicAttack);
        combatManager.OnHelperInitialised.AddListener(OnHelperSpawned);
        combatManager.OnAttackStruck.AddListener(OnAttackStruck);
        combatManager.OnHelperPurged.AddListener(OnHelperPurged);
        combatManager.OnLanceAddedToFloor.AddListener(OnLanceAddedToFloor);

        achievementsManager = Manager.Get<AchievementsManager>();

        lootManager = Manager.Get<LootManager>();
        lootManager.OnLootCollected.AddListener(OnLootCollected);

        challengeManager = Manager.Get<ChallengeManager>();

        // SaveManager events are static and are subscribed here through the type, not through an
        // instance fetched with Manager.Get.
        SaveManager.OnChallengeCompleted.AddListener(OnChallengeCompleted);
        SaveManager.OnCompendiumObjectDiscovered.AddListener(RefreshCompendiumObjectsDiscovered);
    }

    private void OnRobotComplete()
    {
        achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.LIKE_CLOCKWORK, true);
    }

    private void OnGhostPistolFired()
    {
        // Adds the current ShotsPerBasicAttack for each ghost pistol firing. For example, three
        // firings at 4 shots each add 12.
        achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.ShotsFiredWithGhostPistols, runManager.CharacterSheet.ShotsPerBasicAttack, true);
    }

    private void OnPrismStruck(Attack attacker)
    {
        // Reports how many prisms this one attack has passed through so far. TrySet receives the
        // attack's running total on every strike.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.PrismsStruckBySingleAttack, attacker.PrismsPassedThrough, true);
    }

    private void OnTalentLearntFromClan(Talent talent)
    {
        // Every clan talent counts toward this, whatever the class. INTROVERT at run end needs the
        // count to be zero.
        RunClanTalentsLearnt++;

        if (IsNinja)
        {
            // The cast gives null for talents that do not grant an ability, and the null check
            // then skips them.
            AbilityGainTalent abilityGainTalent = talent as AbilityGainTalent;

            if (abilityGainTalent != null && abilityGainTalent.AbilityToGain.IsUltimateAbility)
                achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.SHADOW_WIZARD, true);
        }
    }

    private void OnPackSpawned(int index)
    {
        // The index points into the waves manager's pending pack list, so it must be valid for
        // that list when the event fires.
        EnemyPack pack = wavesModeManager.CurrentPendingEnemyPacks[index];

        if (pack.Rarity == TalentRarity.Legendary)
            WaveContainsLegendary = true;

        if (pack.Rarity == TalentRarity.Mythic)
            WaveContainsMythic = true;
    }

    private void OnBarricadeOffscreen()
    {
        achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.OUTTA_MY_WAY, true);
    }

    /// <summary>
    /// Recomputes three absolute totals from save data each time. Set rather than increment means
    /// repeated calls never count a discovery twice.
    /// </summary>
    private void RefreshCompendiumObjectsDiscovered()
    {
        int uniqueCompendiumEntries = SaveManager.GetDiscoveredCompendiumEntryCount();
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.TalentedCompendiumEntriesDiscovered, uniqueCompendiumEntries, true);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HexesDiscovered, SaveManager.GetDiscoveredHexes().Count, true);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.EnemyPacksDiscovered, SaveManager.GetDiscoveredEnemyPacks().Count, true);
    }

    private void OnAbilityGained(Ability ability)
    {
        // Any ability that is neither Mines nor Barrier fails FEARLESS, so that challenge stays
        // eligible only with those two.
        if (ability is not MinesAbility && ability is not BarrierAbility)
            FearlessFailed = true;

        // Display names decide repeats. For example, gaining "Fireball" twice fails ENDANGERED on
        // the second gain.
        if (RunAbilitiesLearnt.Contains(ability.DisplayName))
            EndageredFailed = true;
        else
            RunAbilitiesLearnt.Add(ability.DisplayName);

        // The count is read after the gain, so it includes the new ability.
        int abilityCount = runManager.CharacterSheet.AbilityList.Count;

        if (IsAlchemist)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostPotionsAsAlchemist, abilityCount, false);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostAbilitiesLearntInSingleRun, abilityCount, false);

        if (HasUnlockedTheFuturist())
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.THE_FUTURIST, false);
    }

    /// <summary>
    /// Needs Archer plus both ray abilities in the current list. The checks use exact type
    /// equality, so a subclass of either ray does not count.
    /// </summary>
    private bool HasUnlockedTheFuturist()
    {
        if (!IsArcher)
            return false;

        if (!runManager.CharacterSheet.AbilityList.Exists(a => a.GetType() == typeof(FaultyShrinkRayAbility)))
            return false;

        if (!runManager.CharacterSheet.AbilityList.Exists(a => a.GetType() == typeof(VortechMorphRayAbility)))
            return false;

        return true;
    }

    /// <summary>
    /// A duplicate gain fails ENDANGERED without checking the name list.
    /// </summary>
    private void OnDuplicateAbilityGained(Ability ability)
    {
        EndageredFailed = true;
    }

    private void OnPotionCraftingEntered()
    {
        if (IsAlchemist)
        {
            // Counts each entry into potion crafting as an alchemy talent for this night.
            // OnNightComplete resets it.
            NightAlchemyTalentsLearnt++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.AlchemyTalentsInSingleNightAsAlchemist, NightAlchemyTalentsLearnt, false);
        }
    }

    private void OnHerbAdded(HerbType herb_type)
    {
        if (IsAlchemist)
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.IngredientsCollectedAsAlchemist, 1, false);
    }

    private void OnAttackStruck(Attack attack_struck, Attack striker)
    {
        // Reports how many other attacks the striking attack has struck so far, as a running
        // maximum.
        if (IsAlchemist)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostRunesExplodedWithSingleAbilityAsAlchemist, striker.OtherAttacksStruck, false);
    }

    private void OnPotionAbilityRecrafted(Ability ability)
    {
        OnPotionAbilityCraftedOrGainedCharges(ability);
    }

    private void OnAbilityGainedCharges(Ability ability)
    {
        OnPotionAbilityCraftedOrGainedCharges(ability);
    }

    /// <summary>
    /// Shared by crafting, recrafting and charge gains. It reports the charges left on that one
    /// potion, and only for an Alchemist.
    /// </summary>
    private void OnPotionAbilityCraftedOrGainedCharges(Ability ability)
    {
        if (!IsAlchemist)
            return;

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostPotionChargesAsAlchemist, ability.ChargesRemaining, false);
    }

    private void OnPotionCrafted(Ability ability)
    {
        // The crafted potion is recorded as a discovery before any achievement checks.
        SaveManager.AddAbilityDiscovery(ability);

        // HerbType.Length marks an empty ingredient slot here, because slots equal to it are not
        // counted below.
        HerbType firstHerb = ability.FirstIngredient, secondHerb = ability.SecondIngredient, thirdHerb = ability.ThirdIngredient, fourthHerb = ability.FourthIngredient;

        int herbCount = 0;

        if (firstHerb != HerbType.Length)
            herbCount++;

        if (secondHerb != HerbType.Length)
            herbCount++;

        if (thirdHerb != HerbType.Length)
            herbCount++;

        if (fourthHerb != HerbType.Length)
            herbCount++;

        // Exactly one filled slot unlocks ABSTAIN. For example, Herb A followed by three empty
        // slots gives herbCount 1.
        if (herbCount == 1)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.ABSTAIN, false);

        // All four slots must hold the same real herb. The first check excludes the case where all
        // four are empty.
        if (firstHerb != HerbType.Length && firstHerb == secondHerb && firstHerb == thirdHerb && firstHerb == fourthHerb)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.PICKY_EATER, false);

        // Unlike the other Alchemist checks, the overall ability count statistic is reported for
        // every class.
        int abilityCount = runManager.CharacterSheet.AbilityList.Count;

        if (IsAlchemist)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostPotionsAsAlchemist, abilityCount, false);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostAbilitiesLearntInSingleRun, abilityCount, false);

        OnPotionAbilityCraftedOrGainedCharges(ability);
    }

    private void OnChallengeCompleted()
    {
        // Recomputed from saved challenge completions, so the totals cover all runs and not only
        // this one.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.ChallengesComplete, SaveManager.GetChallengesCompleted().Count, true);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.ChallengesCompleteWithUniqueClasses, GetClassChallengeCompleteCount(), true);

        if (IsNinja)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.NinjaChallengesComplete, CurrentClassChallengesComplete(), true);

        // Each flag was raised during the run when its condition broke. The matching achievement
        // unlocks only if the completed challenge is of that type and the flag is still false.
        if (!FearlessFailed && challengeManager.CurrentChallenge is ZombiesChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.FEARLESS, true);

        if (!RulesAreRulesFailed && challengeManager.CurrentChallenge is FasterThanLightChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.RULES_ARE_RULES, true);

        if (!SteadyFailed && challengeManager.CurrentChallenge is DizzyChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.STEADY, true);

        if (!GetSmushedFailed && challengeManager.CurrentChallenge is ThreatSmushroomChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.GET_SMUSHED, true);

        // OVERLY_PROTECTIVE depends on the challenge's own record, which must have kept at least
        // two skulls controlled at its lowest point.
        if (challengeManager.CurrentChallenge is MyBabyBoysChallenge && (challengeManager.CurrentChallenge as MyBabyBoysChallenge).LeastSkullsControlled >= 2)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.OVERLY_PROTECTIVE, true);

        if (!EndageredFailed && challengeManager.CurrentChallenge is ExtinctionChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.ENDANGERED, true);

        if (!LastDropFailed && challengeManager.CurrentChallenge is OneTooManyChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.LAST_DROP, true);

        if (!RazorSharpFailed && challengeManager.CurrentChallenge is SharpShooterChallenge)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.RAZOR_SHARP, true);

        // SYMBOLIC needs the challenge to report zero runes missed.
        if (challengeManager.CurrentChallenge is WhackARuneChallenge && (challengeManager.CurrentChallenge as WhackARuneChallenge).RunesMissed <= 0)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.SYMBOLIC, true);
    }

    private void OnHelperSpawned(Helper helper)
    {
        if (IsSummoner)
        {
            // Flies are matched by comparing the helper's reference name to the fly prefab's name,
            // and helpers with no EnemyBasis are skipped.
            if (helper.EnemyBasis != null && helper.EnemyBasis.ReferenceName == levelManager.FlyPrefab.Name)
                achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.FliesSummonedAsSummoner, 1, false);

            // The three blob names are matched literally. Any other helper name is left out of the
            // nightly blob count.
            if (helper.EnemyBasis != null && (helper.EnemyBasis.ReferenceName == "Lil' Blob" || helper.EnemyBasis.ReferenceName == "Mega Blob" || helper.EnemyBasis.ReferenceName == "Omegoo"))
            {
                NightBlobsSummoned++;
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostBlobsSummonedOrCreatedInSingleNightAsSummoner, NightBlobsSummoned, false);
            }
        }
    }

    /// <summary>
    /// Counts saved completions whose challenge data names the current class. ClassReference is
    /// compared with the full type name from GetType().ToString().
    /// </summary>
    private int CurrentClassChallengesComplete()
    {
        int completeCount = 0;

        List<string> challengeNames = SaveManager.GetChallengesCompleted();

        for (int i = 0; i < challengeNames.Count; i++)
        {
            if (challengeManager.GetChallengeData(challengeNames[i]).ClassReference == runManager.CharacterClass.GetType().ToString())
                completeCount++;
        }

        return completeCount;
    }

    /// <summary>
    /// Counts classes with at least one completed challenge. The break stops at a class's first
    /// match, so two Archer challenges and one Wizard challenge give 2.
    /// </summary>
    private int GetClassChallengeCompleteCount()
    {
        int completeCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;
        List<string> challengeNames = SaveManager.GetChallengesCompleted();

        for (int i = 0; i < classes.Count; i++)
        {
            for (int j = 0; j < challengeNames.Count; j++)
            {
                if (challengeManager.GetChallengeData(challengeNames[j]).ClassReference == classes[i].GetType().ToString())
                {
                    completeCount++;
                    break;
                }
            }
        }

        return completeCount;
    }

    private void OnUniqueGameplayObjectUsed()
    {
        // Both values are the current sizes of the combat manager's unique-reference collections,
        // reported as running maximums.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.UniqueThrowingWeaponsInSingleNightAsWarrior, combatManager.UniqueThrowingWeaponReferences.Count, false);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostUniqueSnailsSummonedInSingleNightAsSummoner, combatManager.UniqueSnailReferences.Count, false);
    }

    private void OnHelperPetted(Helper helper)
    {
        achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.MANS_BEST_FRIEND, false);
    }

    private void OnHelperPurged(Helper helper)
    {
        achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.HelpersKilledByPlayerAsSummoner, 1, false);
    }

    private void OnLanceAddedToFloor()
    {
        // The value is the number of distinct keys in the lance map, so two lances of one type
        // count once.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostLanceTypesOnTheFloorAtSameTimeAsAlchemist, combatManager.LanceOnFloorCountByLanceReference.Count, false);
    }

    private void OnStatusEffectApplied(StatusEffect status_effect, EnemyUnit enemy)
    {
        // The statistic is the number of effects active on this one enemy after the new effect is
        // applied.
        int numberOfActiveStatuses = enemy.CurrentStatusEffects.Count;
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.StatusEffectsOnSingleEnemy, numberOfActiveStatuses, false);

        // Shrunk enemy types are tracked per night by reference name, so shrinking two enemies of
        // one type adds only one.
        if (IsArcher && status_effect is ShrinkStatusEffect && !NightEnemyTypesShrunk.Contains(enemy.ReferenceName))
        {
            NightEnemyTypesShrunk.Add(enemy.ReferenceName);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.UniqueEnemiesShrunkInSingleNightAsArcher, NightEnemyTypesShrunk.Count, false);
        }

        if (IsBandit && status_effect is ConfusedStatusEffect)
        {
            RunEnemiesConfused++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.EnemiesConfusedInSingleRunAsBandit, RunEnemiesConfused, false);
        }

        // The feared count comes from the combat manager's per-name table, which must already hold
        // an entry for this effect's name.
        if (IsWarrior && status_effect is FearedStatusEffect)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostEnemiesFearedAsOnceAsWarrior, combatManager.CurrentlyAppliedStatusEffectsByName[status_effect.Name], false);
    }

    private void OnBurningStatusEffectExplosion()
    {
        NightBurningExplosions++;
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.BurningExplosionsInSingleNight, NightBurningExplosions, false);
    }

    /// <summary>
    /// Sets all seven flags from one class object. Character sheet listeners are attached here
    /// because they rely on the class-specific sheet.
    /// </summary>
    private void OnClassSet()
    {
        IsArcher = runManager.CharacterClass is ArcherClass;
        IsWizard = runManager.CharacterClass is WizardClass;
        IsWarrior = runManager.CharacterClass is WarriorClass;
        IsSummoner = runManager.CharacterClass is SummonerClass;
        IsBandit = runManager.CharacterClass is BanditClass;
        IsAlchemist = runManager.CharacterClass is AlchemistClass;
        IsNinja = runManager.CharacterClass is NinjaClass;

        runManager.CharacterSheet.OnCriticalStrikeChanceUpdated.AddListener(OnCriticalStrikeChanceUpdated);
        runManager.CharacterSheet.OnAbilityPowerMultiplierUpdated.AddListener(OnAbilityPowerUpdated);
        runManager.CharacterSheet.OnLifestealChanceUpdated.AddListener(OnLifestealUpdated);
        runManager.CharacterSheet.OnCharacterSizeUpdated.AddListener(OnCharacterSizeUpdated);

        runManager.CharacterSheet.OnLuckUpdated.AddListener(OnLuckUpdated);
        runManager.CharacterSheet.OnReloadTimeUpdated.AddListener(OnReloadTimeUpdated);
        runManager.CharacterSheet.OnMaxHealthPointsUpdated.AddListener(OnMaxHealthPointsUpdated);
    }

    /// <summary>
    /// Rare and epic talents from a package are recorded with no class source, while package
    /// abilities use HerbType.Length as their empty ingredient.
    /// </summary>
    private void OnTalentPackageLearnt(TalentPackage package, bool bonus_package)
    {
        if (bonus_package)
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.BonusPackagesDiscovered, 1, false);

        for (int i = 0; i < package.RareTalentTypes.Count; i++)
        {
            PlayerClass classSource = null;
            SaveManager.AddTalentDiscovery(package.RareTalentTypes[i], classSource);
        }

        for (int i = 0; i < package.EpicTalentTypes.Count; i++)
        {
            PlayerClass classSource = null;
            SaveManager.AddTalentDiscovery(package.EpicTalentTypes[i], classSource);
        }

        for (int i = 0; i < package.AbilityTypes.Count; i++)
            SaveManager.AddAbilityDiscovery(package.AbilityTypes[i], HerbType.Length);
    }

    private void OnTalentPackageDiscovered()
    {
        // The run count feeds the single-run maximum, while the lifetime statistic is incremented
        // separately.
        RunTalentPackageDiscoveries++;

        achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.TalentPackagesDiscovered, 1, false);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostTalentPackagesInSingleRun, RunTalentPackageDiscoveries, false);
    }

    private void OnCriticalStrikeChanceUpdated()
    {
        // Stored as a whole percentage. For example, a chance of 0.256 becomes 26 after
        // multiplying by 100 and rounding.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostCriticalStrikeChance, Mathf.RoundToInt(100f * runManager.CharacterSheet.CriticalStrikeChance), false);
    }

    private void OnAbilityPowerUpdated()
    {
        // Ability power is reported only for a Wizard, rounded to the nearest whole number.
        if (IsWizard)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostAbilityPower, Mathf.RoundToInt((float)runManager.CharacterSheet.GetAbilityPower()), false);
    }

    private void OnLifestealUpdated()
    {
        // Also a rounded percentage: 0.125 becomes 13, since RoundToInt rounds 12.5 to the even
        // 12… no, Unity rounds 12.5 to 12, so 0.125 reports 12.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostLifesteal, Mathf.RoundToInt(100f * runManager.CharacterSheet.GetLifestealChance), false);
    }

    private void OnMaxHealthPointsUpdated()
    {
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HighestMaximumHealthPointsReached, runManager.CharacterSheet.MaxHealthPoints, false);
    }

    private void OnLuckUpdated()
    {
        if (!IsBandit)
            return;

        // Luck is reported as a rounded percentage for a Bandit only, so 1.5 becomes 150.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HighestLuck, Mathf.RoundToInt(100f * runManager.CharacterSheet.Luck), false);
    }

    private void OnReloadTimeUpdated()
    {
        if (!IsBandit)
            return;

        // OVERLOAD unlocks once ReloadTime is no longer than TimeBetweenAttacks. Equal values
        // count, so 0.5 against 0.5 unlocks it.
        if (runManager.CharacterSheet.ReloadTime > runManager.CharacterSheet.TimeBetweenAttacks)
            return;

        achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.OVERLOAD, false);
    }

    private void OnCharacterSizeUpdated()
    {
        // Bonus size becomes a rounded percentage for a Warrior, so 0.4 is reported as 40.
        if (runManager.CharacterClass is WarriorClass)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.LargestSizeIncrease, Mathf.RoundToInt(100f * runManager.CharacterSheet.BonusCharacterSize), false);
    }

    private void OnShopRerolled()
    {
        // Rerolls are read from the current shop contents, so the running maximum applies to a
        // single shop.
        int rerolls = runManager.TalentShopContents.RerollsUsed;
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostRerollsOnSingleShop, rerolls, false);
    }

    private void OnShopEntered()
    {
        NightShopsEntered++;
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostShopsInSingleNight, NightShopsEntered, false);
    }

    private void OnShopExit()
    {
        // Clearing these on exit limits BOOSTER_PACK to purchases made within one shop visit.
        ShopCommonTalentsLearnt = 0;
        ShopRareTalentsLearnt = 0;
        ShopEpicTalentsLearnt = 0;
    }

    private void OnTalentLearntFromShop(Talent talent)
    {
        // Discovery is recorded first, then this shop's rarity counts are raised.
        OnTalentLearnt(talent);

        if (talent.Rarity == TalentRarity.Common)
            ShopCommonTalentsLearnt++;

        if (talent.Rarity == TalentRarity.Rare)
            ShopRareTalentsLearnt++;

        if (talent.Rarity == TalentRarity.Epic)
            ShopEpicTalentsLearnt++;

        if (IsBandit && talent is MonopolyTalent)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.GOOD_DEAL, false);

        // All three counts must be positive in the current visit. For example, common then epic
        // then rare in one shop unlocks BOOSTER_PACK.
        if (runManager.CharacterClass is BanditClass && ShopCommonTalentsLearnt > 0 && ShopRareTalentsLearnt > 0 && ShopEpicTalentsLearnt > 0)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.BOOSTER_PACK, false);
    }

    private void OnPlayerLevelUp()
    {
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HighestLevelReachedInRun, runManager.Level, false);

        // Counts a Wizard's level-ups within the first 10 seconds after the level countdown ended,
        // and the count resets each night.
        if (IsWizard && levelManager.TimeSinceCountdownEnded < 10f)
        {
            NightEarlyLevelUps++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.LevelUpsInFirst10SecondsAsWizard, NightEarlyLevelUps, false);
        }
    }

    /// <summary>
    /// Passes each trait through the purchase handler, so traits reach the statistics dictionary
    /// and discovery. TalentIsTrait keeps them out of the talent counters.
    /// </summary>
    private void AddAllTraits()
    {
        for (int i = 0; i < runManager.CharacterSheet.AddedTraits.Count; i++)
            OnTalentPurchasedFromTreeOrShop(runManager.CharacterSheet.AddedTraits[i]);
    }

    private void OnLootCollected(LootObject loot_object)
    {
        // Only special loot counts for the night and for the Archer item statistic, while gold
        // coins count for a Bandit whether special or not.
        if (loot_object.IsSpecialLoot)
        {
            if (runManager.CharacterClass is ArcherClass)
                achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.ItemsLooted, 1, false);

            NightLootCollected++;
        }

        if (loot_object is GoldCoinLootObject && runManager.CharacterClass is BanditClass)
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.GoldLooted, 1, false);
    }

    private void OnRunComplete()
    {
        // Run-complete checks use run-wide counters that nothing in this class resets, together
        // with the cosmetic and world choices read at this moment.
        if (IsNinja && RunClanTalentsLearnt <= 0)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.INTROVERT, false);

        if (runManager.CharacterSkin != null && runManager.CharacterSkin.Reference != "DefaultCharacterSkin")
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.LOOKIN_GOOD, false);

        // The current chromoprism's type name is compared with the saved default reference, so any
        // other prism unlocks CHROMOMANCER.
        if (Manager.Get<CameraManager>().GetCurrentChromoprism().GetType().Name != SaveData.DEFAULT_CHROMOPRISM_REFERENCE)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.CHROMOMANCER, false);

        if (worldManager.CurrentWorld is not DemonicConveyorBeltWorld)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.TRAILBLAZER, false);

        // A run with no hits unlocks FLAWLESS, and PRISTINE as well when the mastery level is 10
        // or higher.
        if (RunTotalHitsTaken <= 0)
        {
            if (runManager.MasteryLevel >= 10)
                achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.PRISTINE, false);

            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.FLAWLESS, false);
        }

        if (RunAbilitiesUsed <= 0)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.MUNDANE, false);

        achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.WHITE_BELT, false);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HighestMasteryLevelBeaten, runManager.MasteryLevel, false);

        if (IsNinja)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.NinjaMasteryComplete, runManager.MasteryLevel, false);

        // Counts non-trait epic talents still in the purchased list when the run ends.
        if (GetEpicTalentCount() <= 0)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.HUMBLE, false);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.RunsCompleteWithUniqueClasses, GetClassRunCompleteClassCount(), false);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.RunsCompleteOnMastery15WithUniqueClasses, GetClassMastery15RunCompleteClassCount(), false);
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.RunsCompleteOnMastery25WithUniqueClasses, GetClassMastery25RunCompleteClassCount(), false);
    }

    /// <summary>
    /// A class counts once its HighestMasteryBeaten is zero or more.
    /// </summary>
    public static int GetClassRunCompleteClassCount()
    {
        int completeCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            if (classes[i].ClassData.HighestMasteryBeaten >= 0)
                completeCount++;
        }

        return completeCount;
    }

    private int GetClassMastery15RunCompleteClassCount()
    {
        return GetClassMasteryRunCompleteClassCount(15);
    }

    private int GetClassMastery25RunCompleteClassCount()
    {
        return GetClassMasteryRunCompleteClassCount(25);
    }

    /// <summary>
    /// Counts classes whose best beaten mastery reaches the given level. For example, with bests of
    /// 20, 12 and 25, level 15 gives 2 and level 25 gives 1.
    /// </summary>
    private int GetClassMasteryRunCompleteClassCount(int mastery_level)
    {
        int completeCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            if (classes[i].ClassData.HighestMasteryBeaten >= mastery_level)
                completeCount++;
        }

        return completeCount;
    }

    private void OnRunEnded()
    {
        // GAME_OVER needs the last enemy to hit the player to be a boss.
        if (playerUnit.MostRecentHittingEnemy != null && playerUnit.MostRecentHittingEnemy.IsBoss)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.GAME_OVER, true);

        // Looks up each class by its type name. For every class except Archer and Ninja, a class
        // unlocked during this run also counts as unlocked.
        PlayerClass archerClass = PlayerClass.GetClassOfName("ArcherClass");
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.ArcherClassLevel, archerClass.Level, false);

        PlayerClass ninjaClass = PlayerClass.GetClassOfName("NinjaClass");

        if (ninjaClass.Unlocked)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.NinjaClassLevel, ninjaClass.Level, false);

        PlayerClass wizardClass = PlayerClass.GetClassOfName("WizardClass");

        if (wizardClass.Unlocked || (runManager.UnlockedPlayerClass != null && runManager.UnlockedPlayerClass.ReferenceName == wizardClass.ReferenceName))
        {
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.UNLOCK_WIZARD, false);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.WizardClassLevel, wizardClass.Level, false);
        }

        PlayerClass warriorClass = PlayerClass.GetClassOfName("WarriorClass");

        if (warriorClass.Unlocked || (runManager.UnlockedPlayerClass != null && runManager.UnlockedPlayerClass.ReferenceName == warriorClass.ReferenceName))
        {
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.UNLOCK_WARRIOR, false);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.WarriorClassLevel, warriorClass.Level, false);
        }

        PlayerClass summonerClass = PlayerClass.GetClassOfName("SummonerClass");

        if (summonerClass.Unlocked || (runManager.UnlockedPlayerClass != null && runManager.UnlockedPlayerClass.ReferenceName == summonerClass.ReferenceName))
        {
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.UNLOCK_SUMMONER, false);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.SummonerClassLevel, summonerClass.Level, false);
        }

        PlayerClass banditClass = PlayerClass.GetClassOfName("BanditClass");

        if (banditClass.Unlocked || (runManager.UnlockedPlayerClass != null && runManager.UnlockedPlayerClass.ReferenceName == banditClass.ReferenceName))
        {
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.SHOTTY, false);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.BanditClassLevel, banditClass.Level, false);
        }

        PlayerClass alchemistClass = PlayerClass.GetClassOfName("AlchemistClass");

        if (alchemistClass.Unlocked || (runManager.UnlockedPlayerClass != null && runManager.UnlockedPlayerClass.ReferenceName == alchemistClass.ReferenceName))
        {
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.CHEFS_KISS, false);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.AlchemistClassLevel, alchemistClass.Level, false);
        }
    }

    private void OnBasicAttack(Attack attack)
    {
        // Counted for every class so the AFK check works, but reported as an achievement only for
        // an Archer.
        NightBasicAttacksFired++;

        if (IsArcher)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.ArrowsFiredInSingleNightAsArcher, NightBasicAttacksFired, false);
    }

    private void OnBasicAttackInProgress()
    {
        if (IsBandit)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostShotsWithBasicAttack, runManager.CharacterSheet.ShotsPerBasicAttack, false);
    }

    private void OnManualBasicAttackComplete()
    {
        // Ends the per-basic-attack window that the strike and wand counts rely on.
        BasicAttackStrikes.Clear();
        BasicAttackWandTalents.Clear();
    }

    private void OnStrikeEnhancedBasicAttack(Ability strike_ability)
    {
        // Counts distinct strike abilities, by display name, that enhance one manual basic attack.
        if (IsWarrior && !BasicAttackStrikes.Contains(strike_ability.DisplayName))
        {
            BasicAttackStrikes.Add(strike_ability.DisplayName);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.StrikeAbilitiesUsedWithSingleBasicAttackAsWarrior, BasicAttackStrikes.Count, false);
        }
    }

    private void OnAbilityUseStarted(Ability ability)
    {
        if (IsWarrior && ability is BladestormAbility)
        {
            //SpinningTop achievement here

            for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
            {
                if (runManager.CharacterSheet.AbilityList[i] is AttackStrikeAbility attackStrikeAbility && attackStrikeAbility.AttackRemainingBeforeBuffRemoval > 0)
                    achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.SPINNING_TOP, false);
            }
        }
    }

    private void OnAbilityUsed(Ability ability)
    {
        // Both counters rise on every use. The night one also feeds the AFK check and the Acidic
        // challenge statistic.
        NightAbilitiesUsed++;
        RunAbilitiesUsed++;

        // Using Bottoms Up even once fails LAST_DROP for the rest of the run.
        if (!LastDropFailed && ability is BottomsUpAbility)
            LastDropFailed = true;

        if (ability.AbilityUsesCharges)
        {
            NightChargeAbilitiesUsed++;

            if (IsArcher)
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostChargeAbilitiesUsedInSingleNight, NightChargeAbilitiesUsed, false);
        }

        if (IsWizard)
        {
            if (ability is MagicMissilesAbility magicMissilesAbility && magicMissilesAbility.IsOriginalMagicMissiles)
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostArcaneMissilesFireInSingleAbilityUse, magicMissilesAbility.MissilesToFire, false);
        }

        if (runManager.CharacterClass is BanditClass)
        {
            // A Bandit's resource spent on each ability use builds up over the night.
            NightResourcesSpent += ability.ResourceUsedOnLastUse;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostGoltSpendOnAbilitiesInSingleNight, NightResourcesSpent, false);
        }

        // Only abilities with an invention gameplay element count, and each ability object counts
        // at most once per night.
        if (IsArcher && !NightUniqueInventionAbilitiesUsed.Contains(ability) && ability.GameplayElementsToDisplay().Exists(e => e is InventionGameplayElement))
        {
            NightUniqueInventionAbilitiesUsed.Add(ability);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostUniqueInventionAbilitiesInSingleNightAsArcher, NightUniqueInventionAbilitiesUsed.Count, false);
        }

        // Ability uses from talents also reach this check through OnAbilityUsedFromTalent.
        CheckForTooHotAchievement(ability);

        if (IsWizard)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostSameAbilityUsesInSingleNightAsWizard, ability.UsesThisNight, false);

        if (IsWarrior)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostRageSpentOnSingleAbility, ability.ResourceUsedOnLastUse, false);

        if (challengeManager.CurrentChallenge is AcidicChallenge)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostPotionAbilitiesUsedInSingleNightInAcidicChallenge, NightAbilitiesUsed, true);
    }

    private void OnAbilityUsedFromTalent(Ability ability)
    {
        CheckForTooHotAchievement(ability);
    }

    private void CheckForTooHotAchievement(Ability ability)
    {
        // TOO_HOT needs a Wizard to use an ability that was on cooldown just before this use.
        if (runManager.CharacterClass is WizardClass && ability.WasOnCooldownBeforeLastUse)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.TOO_HOT, false);
    }

    private void OnResourceAdded()
    {
        if (runManager.CharacterClass is WarriorClass)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostRage, playerUnit.Resource.CurrentValue, false);
    }

    private void OnPlayerParry(Unit enemy_unit)
    {
        // Parries are ignored once the run is over.
        if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
            return;

        ParryStreak++;
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.LongestParryStreak, ParryStreak, false);
    }

    private void OnAttackHit(Attack attack)
    {
        // Hits flagged to ignore damage leave all damage statistics untouched.
        if (attack.IgnoreDamageInstance)
            return;

        if (attack.IsBasicAttack)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.LargestBasicAttack, attack.MostRecentDamageDealt, false);

        // Homing missile damage adds up over time, while the basic attack and single-blow values
        // are running maximums.
        if (IsArcher && attack.Tags.Contains("Homing Missile"))
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.DamageDealtWithHomingMissilesAsArcher, attack.MostRecentDamageDealt, false);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostDamageWithSingleBlow, attack.MostRecentDamageDealt, false);
    }

    private void OnAttackKilled(Attack attack, Unit unit)
    {
        // The attack's kill count so far feeds the multi-kill maximum each time it kills.
        if (attack.IsBasicAttack)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.EnemyKillsWithSingleAttack, attack.KillCount, false);

        if (IsSummoner && attack is Helper)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostKillsWithSingleHelper, attack.KillCount, false);

        if (attack.SourceAbility is BarrierAbility)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.BEST_DEFENSE, false);

        // Orbital kills add up over the run for an Archer and are never reset here.
        if (IsArcher && attack.IsOrbital)
        {
            RunEnemiesKilledWithOrbitals++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostOrbitalKillsInSingleRunAsArcher, RunEnemiesKilledWithOrbitals, false);
        }
    }

    private void OnAttackPostFired(Attack attack)
    {
        if (IsNinja && attack.Tags.Contains("Soulflame"))
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.SoulflamesCreated, 1, true);

        // The trap count is the current number of active trap attacks, read only when the tag key
        // exists.
        if (attack.Tags.Contains("Trap") && combatManager.ActiveAttacksByTag.ContainsKey("Trap"))
        {
            int count = combatManager.ActiveAttacksByTag["Trap"].Count;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostActiveTraps, count, false);
        }

        if (runManager.CharacterClass is WizardClass)
        {
            int orbitalCount = combatManager.ActiveOrbitals.Count;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostOrbsControlled, orbitalCount, false);

            // More than 15 active orbitals at once fails STEADY, which applies to Wizard runs
            // only.
            if (orbitalCount > 15)
                SteadyFailed = true;
        }

        if (attack.Tags.Contains("Axe"))
        {
            NightAxesThrown++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostAxesThrownInASingleNight, NightAxesThrown, false);
        }

        // Throwing weapons are counted on every night, but reported only during the Weapon Swap
        // challenge.
        if (attack.Tags.Contains("Throwing Weapon"))
        {
            NightWeaponsThrown++;

            if (challengeManager.CurrentChallenge is WeaponSwapChallenge)
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostThrowingWeaponsInSingleNightInWeaponSwapChallenge, NightWeaponsThrown, true);
        }

        // This basically means any attack fired which makes the summoner unique from the other classes
        if (attack is Helper && !attack.IsBasicAttack)
            NightsSurvivedWithoutNonSnail = 0;
    }

    private void OnStatusEffectDealsDamage(StatusEffect status_effect, int damage)
    {
        if (!IsSummoner)
            return;

        // Decay damage adds to a lifetime total, and only while playing Summoner.
        if (status_effect is DecayStatusEffect)
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.DamageDealtWithDecay, damage, false);
    }

    private void OnWaveComplete()
    {
        // The per-wave boss count is cleared before anything else, so the next wave starts from
        // zero.
        WaveBossesDefeated = 0;

        // The value reported is the waves manager's next wave number at the time this handler
        // runs.
        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HighestWaveComplete, wavesModeManager.NextWaveNumber, false);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.Wave40CompleteWithClasses, GetWave40CompleteClassCount(), false);

        if (WaveContainsLegendary)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.GIANT_SLAYER, false);

        if (WaveContainsMythic)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.TITAN_SLAYER, false);

        // The streak grows only while no talent has been bought this run. After the first purchase
        // it stops growing but keeps its value.
        if (RunTalentsLearnt == 0)
        {
            WavesSurvivedWithoutLearningTalent++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.WavesDefeatedWithoutLearningTalent, WavesSurvivedWithoutLearningTalent, false);
        }

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.GoldStarredRelics, GetGoldStarredRelicCount(), false);

        // Requires at least five enabled relics on the current class and reports
        // levelManager.NightsSurvived as the wave reached.
        if (GetActiveRelicCount() >= 5)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.HighestWaveWithAll5Relics, levelManager.NightsSurvived, false);

        if (AnyMythicRelicGoldStarred())
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.TRENDSETTER, false);

        achievementsManager.TrySetAchievementStatistic(AchievementStatistic.RelicsGoldStarredOnSingleClass, GetMostRelicsGoldStarredOnSingleClass(), false);

        // The rarity flags are cleared last, after GIANT_SLAYER and TITAN_SLAYER have read them.
        WaveContainsLegendary = false;
        WaveContainsMythic = false;

        RefreshCompendiumObjectsDiscovered();
    }

    private void OnNightComplete()
    {
        // Waves mode has its own completion path and returns before the night counters below are
        // reset.
        if (runManager.GameMode == GameMode.Waves)
        {
            OnWaveComplete();
            return;
        }

        NightAbilitiesUsed = 0;
        NightLootCollected = 0;
        NightBasicAttacksFired = 0;
        NightChargeAbilitiesUsed = 0;
        NightAxesThrown = 0;
        ParryStreak = 0;
        NightTalentsLearnt = 0;
        NightBountiesComplete = 0;
        NightRareTalentsLearntAsWizard = 0;
        NightResourcesSpent = 0;
        NightBurningExplosions = 0;
        NightShopsEntered = 0;
        NightEarlyLevelUps = 0;
        NightAlchemyTalentsLearnt = 0;
        NightBlobsSummoned = 0;
        NightDamageTaken = 0;
        NightWeaponsThrown = 0;

        NightUniqueInventionAbilitiesUsed.Clear();
        NightEnemyTypesShrunk.Clear();

        if (runManager.CharacterClass is SummonerClass)
        {
            // A Summoner's night streak grows on every completed night, and OnAttackPostFired sets
            // it back to 0 on non-basic helper attacks.
            NightsSurvivedWithoutNonSnail++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostNightsSurvivedWithoutUsingNonSnailsAsSummoner, NightsSurvivedWithoutNonSnail, false);

            // Gravestone achievement here
            if (combatManager.ActiveAttacksByTag.ContainsKey("Gravestone"))
            {
                List<Attack> gravestoneList = combatManager.ActiveAttacksByTag["Gravestone"];
                int mostRecentlyExpiredGravestoneLifespan = 0;

                // Keeps the greatest age in nights among active gravestones. One made on night 3
                // and still active on night 7 gives 4.
                for (int i = 0; i < gravestoneList.Count; i++)
                {
                    int lifespan = levelManager.CurrentNight - gravestoneList[i].NightCreated;

                    if (lifespan > mostRecentlyExpiredGravestoneLifespan)
                        mostRecentlyExpiredGravestoneLifespan = lifespan;
                }

                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.LongestGravestoneSurvival, mostRecentlyExpiredGravestoneLifespan, false);
            }
        }

        if (RunTalentsLearnt == 0)
        {
            NightsSurvivedWithoutLearningTalent++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostNightsSurvivedWithoutLearningTalent, NightsSurvivedWithoutLearningTalent, false);
        }

        if (levelManager.EndlessModeEnabled)
        {
            // Reports CurrentNight minus one, so completing with CurrentNight at 12 records 11.
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.FurthestNightInEndlessMode, levelManager.CurrentNight - 1, false);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.Night30InEndlessModeReachedOnUniqueClasses, Get30NightsEndlessModeClassCount(), false);

            if (IsNinja)
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.NinjaEndlessModeSurvived, levelManager.CurrentNight - 1, false);
        }

        RefreshCompendiumObjectsDiscovered();
    }

    private void OnNightPreComplete()
    {
        // CLOSE_CALL needs exactly 5 health points as the night completes, so 4 or 6 does not
        // count.
        if (runManager.PlayerInstance.CurrentHealthPoints == 5)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.CLOSE_CALL, false);

        // AFK needs no basic attacks and no ability uses this night, and levelManager must allow
        // AFK.
        if (NightBasicAttacksFired == 0 && NightAbilitiesUsed == 0 && levelManager.AFKCanTrigger)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.AFK, false);
    }

    private void OnEnemyDifficultyBonusAdded(EnemyDifficultyBonus difficulty_bonus)
    {
        // Only difficulty bonuses whose exact type is a known curse type are saved as discoveries.
        if (!discoverableCurseTypes.Contains(difficulty_bonus.GetType()))
            return;

        SaveManager.AddCurseDiscovery(difficulty_bonus);
    }

    private void OnComboLevelIncreased(int combo_level)
    {
        // ONE_SHOT needs a Warrior whose combo level reached 1 or more while the combo count is
        // exactly one.
        if (combo_level >= 1 && runManager.GetCurrentComboCount() == 1 && runManager.CharacterClass is WarriorClass)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.ONE_SHOT, false);

        // Each level from 3 to 6 unlocks its own achievement, and each needs an exact match on the
        // level.
        if (combo_level == 3)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.BRILLIANT, false);

        if (combo_level == 4)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.MASTERFUL, false);

        if (combo_level == 5)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.TALENTED_COMBO, false);

        if (combo_level == 6)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.TRULY_TALENTED_COMBO, false);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // An ability talent is judged by the type of the ability it grants, not by its own type.
        if (talent.IsAbilityTalent)
        {
            AbilityGainTalent abilityTalent = talent as AbilityGainTalent;

            if (abilityTalent != null && discoverableTalentAndAbilityTypes.Contains(abilityTalent.AbilityToGain.GetType()))
                SaveManager.AddTalentDiscovery(talent, runManager.CharacterClass);
        }
        else
        {
            if (discoverableTalentAndAbilityTypes.Contains(talent.GetType()))
                SaveManager.AddTalentDiscovery(talent, runManager.CharacterClass);

            // Portal talents are also checked against the portal type list. SPEEDRUN needs a Ninja
            // in Standard mode learning a portal by night 10.
            if (talent.IsPortal)
            {
                if (discoverablePortalTypes.Contains(talent.GetType()))
                    SaveManager.AddTalentDiscovery(talent, runManager.CharacterClass);

                if (runManager.GameMode == GameMode.Standard && levelManager.CurrentNight <= 10 && IsNinja)
                    achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.SPEEDRUN, false);
            }
        }
    }

    private void OnTalentPurchasedFromTreeOrShop(Talent talent)
    {
        // Discovery happens first. Ability talents then only update the ability count and return,
        // so they never reach the talent counters below.
        OnTalentLearnt(talent);

        if (talent.IsAbilityTalent)
        {
            OnAbilityTalentLearnt(talent);
            return;
        }

        // Exit portals are excluded both from this trigger and from the count.
        if (talent.Rarity == TalentRarity.Portal && talent is not ExitPortalTalent)
        {
            int portalCount = GetPortalTalentCount();
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.PortalsEnteredInSingleRun, portalCount, false);
        }

        // Storing the updated value back under the same key keeps the entry current whatever kind
        // of type TalentStatistics is.
        if (TalentStatisticsByName.ContainsKey(talent.DisplayName))
        {
            TalentStatistics talentCounts = TalentStatisticsByName[talent.DisplayName];
            talentCounts.Count++;
            TalentStatisticsByName[talent.DisplayName] = talentCounts;
        }
        else
            TalentStatisticsByName.Add(talent.DisplayName, new TalentStatistics() { TalentName = talent.DisplayName, Count = 1 });

        // Traits are recorded in the dictionary above but excluded from every talent counter in
        // this block.
        if (!TalentIsTrait(talent))
        {
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.TalentsLearnt, 1, true);
            RunTalentsLearnt++;
            NightTalentsLearnt++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.TalentsLearntInSingleNight, NightTalentsLearnt, false);

            if (talent.Rarity == TalentRarity.Rare)
            {
                if (IsWizard)
                {
                    NightRareTalentsLearntAsWizard++;
                    achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostRaresInSingleNight, NightRareTalentsLearntAsWizard, false);
                }

                // The chain compares reference names. For example, rare X, then a common talent,
                // then rare X again gives a chain of 2.
                if (talent.ReferenceName == MostRecentRareTalentName)
                {
                    MostRecentRareTalentChain++;
                    achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostIdenticalTalentsInARow, MostRecentRareTalentChain, false);
                }
                else
                {
                    MostRecentRareTalentChain = 1;
                    MostRecentRareTalentName = talent.ReferenceName;
                }
            }

            // Epic and legendary counts are recomputed from the purchased list, so they reflect
            // talents the sheet currently holds.
            if (talent.Rarity == TalentRarity.Epic)
            {
                int epicCount = GetEpicTalentCount();
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostEpicTalentsLearntInSingleRun, epicCount, false);
            }

            if (talent.Rarity == TalentRarity.Legendary)
            {
                achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.LegendaryTalentsLearnt, 1, false);

                int legendaryCount = GetLegendaryTalentCount();
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostLegendariesInSingleRun, legendaryCount, false);
            }

            if (talent.Rarity == TalentRarity.Mythic)
                achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.CELESTIAL_BOON, false);
        }

        // Any DamageUpTalent, trait or not, fails RULES_ARE_RULES.
        if (talent is DamageUpTalent)
            RulesAreRulesFailed = true;
    }

    private int GetEpicTalentCount()
    {
        // Counts purchased talents that are epic and not traits, and returns 0 when none match.
        return runManager.CharacterSheet.PurchasedTalents.Where(t => !TalentIsTrait(t) && t.Rarity == TalentRarity.Epic).Count();
    }

    private int GetLegendaryTalentCount()
    {
        return runManager.CharacterSheet.PurchasedTalents.Where(t => !TalentIsTrait(t) && t.Rarity == TalentRarity.Legendary).Count();
    }

    private int GetPortalTalentCount()
    {
        return runManager.CharacterSheet.PurchasedTalents.Where(t => !TalentIsTrait(t) && t.Rarity == TalentRarity.Portal && t is not ExitPortalTalent).Count();
    }

    private void OnAbilityTalentLearnt(Talent talent)
    {
        // A talent counts as a trait when it is in the character sheet's added trait list.
        if (!TalentIsTrait(talent) && talent.IsAbilityTalent)
        {
            int abilityCount = runManager.CharacterSheet.AbilityList.Count;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostAbilitiesLearntInSingleRun, abilityCount, false);
        }
    }

    private bool TalentIsTrait(Talent talent)
    {
        return runManager.CharacterSheet.AddedTraits.Contains(talent);
    }

    private void OnTalentProcced(Talent talent)
    {
        // Procs of ability-granting talents are ignored completely, including in the proc count.
        if (talent is AbilityGainTalent)
            return;

        if (talent.Tags.Contains("Bounty"))
        {
            NightBountiesComplete++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostBountiesInSingleNight, NightBountiesComplete, false);
        }

        if (IsSummoner && talent.Tags.Contains("Sacrifice"))
        {
            RunSacrificeTalentsActivated++;
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.SacrificeTalentsActivatedInSingleRun, RunSacrificeTalentsActivated, false);
        }

        // Distinct wand talents are tracked by reference name within one basic attack, and the
        // list is cleared when the attack completes.
        if (IsWizard && talent.Tags.Contains("Wand") && !BasicAttackWandTalents.Contains(talent.ReferenceName))
        {
            BasicAttackWandTalents.Add(talent.ReferenceName);
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostWandTalentsActivatedFromSingleBasicAttackAsWizard, BasicAttackWandTalents.Count, false);
        }

        // A proc before any purchase creates the entry with only ProcCount set.
        if (TalentStatisticsByName.ContainsKey(talent.DisplayName))
        {
            TalentStatistics talentCounts = TalentStatisticsByName[talent.DisplayName];
            talentCounts.ProcCount++;
            TalentStatisticsByName[talent.DisplayName] = talentCounts;
        }
        else
            TalentStatisticsByName.Add(talent.DisplayName, new TalentStatistics() { TalentName = talent.DisplayName, ProcCount = 1 });
    }

    private void OnEnemyKilled(Unit unit)
    {
        // Kills of units that are not EnemyUnit are ignored.
        if (unit is not EnemyUnit enemy)
            return;

        if (discoverableEnemyTypes.Contains(enemy.GetType()))
            SaveManager.AddEnemyDiscovery(enemy);

        if (EnemyStatisticsByName.ContainsKey(enemy.Name))
        {
            EnemyStatistics enemyCounts = EnemyStatisticsByName[enemy.Name];
            enemyCounts.Deaths++;
            EnemyStatisticsByName[enemy.Name] = enemyCounts;
        }
        else
            EnemyStatisticsByName.Add(enemy.Name, new EnemyStatistics() { EnemyName = enemy.Name, Deaths = 1 });

        achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.EnemyKills, 1, true);

        // Elite kills also record the elite trait as discovered.
        if (enemy.IsElite)
        {
            SaveManager.AddEliteDiscovery(enemy.EliteTrait);
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.EliteKills, 1, true);
        }

        // Split bosses are left out of boss totals. In Waves mode, bosses also count toward the
        // current wave's total.
        if (enemy.IsBoss && !enemy.IsSplitBoss)
        {
            achievementsManager.TryIncrementAchievementStatistic(AchievementStatistic.BossesKilled, 1, true);

            if (runManager.GameMode == GameMode.Waves)
            {
                WaveBossesDefeated++;
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.BossesDefeatedInSingleWave, WaveBossesDefeated, false);
            }
        }
    }

    private void OnDamageTakenFromEnemyUnit(EnemyUnit enemy_unit)
    {
        if (EnemyStatisticsByName.ContainsKey(enemy_unit.Name))
        {
            EnemyStatistics enemyCounts = EnemyStatisticsByName[enemy_unit.Name];
            enemyCounts.Hits++;
            EnemyStatisticsByName[enemy_unit.Name] = enemyCounts;
        }
        else
            EnemyStatisticsByName.Add(enemy_unit.Name, new EnemyStatistics() { EnemyName = enemy_unit.Name, Hits = 1 });

        // Any enemy hit fails GET_SMUSHED and RAZOR_SHARP, and also breaks the parry streak.
        RunTotalHitsTaken++;
        ParryStreak = 0;

        GetSmushedFailed = true;
        RazorSharpFailed = true;

        // The night's damage total adds the enemy's collision damage, not a measured amount of
        // damage taken.
        NightDamageTaken += enemy_unit.CollisionDamage;

        if (challengeManager.CurrentChallenge is ForHonorAndGloryChallenge)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.MostDamageTakenInSingleNightInForHonorAndGloryChallenge, NightDamageTaken, true);
    }

    protected override void SlowUpdate()
    {
        base.SlowUpdate();

        // Eternal nightmare
        if (endlessNightmareManager.InProgress)
        {
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.LongestEndlessNightmareSurvived, endlessNightmareManager.TimeElapsed, false);

            if (endlessNightmareManager.TimeElapsed >= ETERNAL_NIGHTMARE_120_SECONDS)
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.EternalNightmareSurvivedWithUniqueClasses, GetClass120SecondsEternalNightmareClassCount(), false);

            if (IsNinja)
                achievementsManager.TrySetAchievementStatistic(AchievementStatistic.NinjaEternalNightmareSurvived, endlessNightmareManager.TimeElapsed, false);
        }

        // Polled on each slow update because world unlocks, clip size and butterfly totals are not
        // tracked by any subscribed event.
        if (worldManager.WorldsByReference["BuildABeastFactory"].IsUnlocked)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.WORLD_BUILDING, true);

        if (IsNinja)
            achievementsManager.TrySetAchievementStatistic(AchievementStatistic.ShurikensInSingleClip, runManager.CharacterSheet.ShotsPerClip, false);

        if (SaveManager.GetButterfliesCollected() >= 10)
            achievementsManager.TryUnlockStandaloneAchievement(StandaloneAchievement.BURNING_BRIGHT, true);
    }

    /// <summary>
    /// Counts classes whose saved best Eternal Nightmare time is at least 120 seconds.
    /// </summary>
    private int GetClass120SecondsEternalNightmareClassCount()
    {
        int completeCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            if (classes[i].ClassData.LongestEndlessNightmareSurvived >= ETERNAL_NIGHTMARE_120_SECONDS)
                completeCount++;
        }

        return completeCount;
    }

    /// <summary>
    /// Counts classes whose best Endless Mode night count is at least 30.
    /// </summary>
    private int Get30NightsEndlessModeClassCount()
    {
        int completeCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            if (classes[i].ClassData.MostNightsSurvivedInEndlessMode >= ENDLESS_MODE_30_NIGHTS)
                completeCount++;
        }

        return completeCount;
    }

    /// <summary>
    /// Counts classes whose best wave count is at least 40.
    /// </summary>
    private int GetWave40CompleteClassCount()
    {
        int completeCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            if (classes[i].ClassData.MostWavesSurvived >= WAVES_MODE_40_WAVES)
                completeCount++;
        }

        return completeCount;
    }

    /// <summary>
    /// Counts the true entries in the current class's relic switches, so three of five enabled
    /// gives 3.
    /// </summary>
    private int GetActiveRelicCount()
    {
        int activeRelicCount = 0;

        for (int i = 0; i < runManager.CharacterClass.ClassData.RelicsEnabled.Length; i++)
        {
            if (runManager.CharacterClass.ClassData.RelicsEnabled[i])
                activeRelicCount++;
        }

        return activeRelicCount;
    }

    /// <summary>
    /// Counts gold-starred relics across every class.
    /// </summary>
    private int GetGoldStarredRelicCount()
    {
        int goldStarredRelicCount = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            List<Relic> classRelics = classes[i].GetRelics(false);

            for (int j = 0; j < classRelics.Count; j++)
            {
                if (classRelics[j].GetIsGoldStarred())
                    goldStarredRelicCount++;
            }
        }

        return goldStarredRelicCount;
    }

    /// <summary>
    /// Returns at the first mythic gold-starred relic found in any class.
    /// </summary>
    private bool AnyMythicRelicGoldStarred()
    {
        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            List<Relic> classRelics = classes[i].GetRelics(false);

            for (int j = 0; j < classRelics.Count; j++)
            {
                Relic relic = classRelics[j];

                if (relic.Rarity == TalentRarity.Mythic && relic.GetIsGoldStarred())
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Counts gold stars per class and keeps the highest. Classes with 2 and 3 gold stars give 3.
    /// </summary>
    private int GetMostRelicsGoldStarredOnSingleClass()
    {
        int mostRelicsGoldStarredOnSingleClass = 0;

        List<PlayerClass> classes = PlayerClass.Classes;

        for (int i = 0; i < classes.Count; i++)
        {
            List<Relic> classRelics = classes[i].GetRelics(false);

            int goldStarredRelicCount = 0;

            for (int j = 0; j < classRelics.Count; j++)
            {
                if (classRelics[j].GetIsGoldStarred())
                    goldStarredRelicCount++;

                if (goldStarredRelicCount > mostRelicsGoldStarredOnSingleClass)
                    mostRelicsGoldStarredOnSingleClass = goldStarredRelicCount;
            }
        }

        return mostRelicsGoldStarredOnSingleClass;
    }
}
