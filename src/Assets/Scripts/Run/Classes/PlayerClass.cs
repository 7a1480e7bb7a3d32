/*
 * Defines the shared base for the playable classes. Subclasses supply ammo, resources, trait
 * blocks, talent packages, relics and talent pools, and this base turns them into a lazily built
 * character sheet, a per-run PlayerClassRunData and random talent picks. The static Classes list
 * holds one instance of each class: GetClassOfName looks classes up there, and
 * RegenerateAllRunData swaps in fresh instances, dropping each cached sheet, run data and relic
 * list. Run data is built on the first read of RunData from the packages the save marks unlocked,
 * and the random pickers then draw from its pools. Trait application, primary stats and combo
 * levels read the saved ClassData, and the protected helpers spawn talent bullets and lane objects
 * for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class PlayerClass
{
    public static List<int> LevelExperienceBoundaries = new List<int> { 50, 75, 100, 125, 150, 175, 200, 250, 300, 350, 400, 500 };
    public static List<int> TalentPackageChoiceLevels = new List<int> { 2, 3, 4, 5, 6, 8, 9, 10, 11, 12 };
    /// <summary>
    /// Indexed by trait block: block 0 opens at class level 1, block 1 at level 7 and block 2 at
    /// level 13 (see TraitIsUnlocked).
    /// </summary>
    public static List<int> CoreTalentUnlockLevels = new List<int> { 1, 7, 13 };
    /// <summary>
    /// Kill counts at which each combo level starts. GetComboLevel counts how many of these a combo
    /// has reached, so a combo of 30 is level 2 and 400 or more is level 6.
    /// </summary>
    public static List<int> KillComboLevelBoundaries = new List<int> { 10, 25, 50, 100, 200, 400 };
    public static List<float> ComboLevelExperienceRatioBonuses = new List<float> { 0.1f, 0.2f, 0.35f, 0.5f, 0.75f, 1f };

    /// <summary>
    /// Built once by the static initializer. Each entry is the single shared instance of its class
    /// until RegenerateAllRunData replaces the list.
    /// </summary>
    public static List<PlayerClass> Classes = CreateClasses();

    private const int CHOICE_COUNT = 3;
    private const int ACTIVE_PACKAGE_COUNT = 3;
    private const float LANE_OBJECT_RANGE = 100f;
    private const string ORBITAL_REFERENCE = "Orb";
    // The attack damage that talents describe when there is no run (ThrowingWeaponTalent scales from it too)
    private const int NORMAL_ATTACK_DAMAGE = 5;

    /// <summary>
    /// Returns a new list on every read, so a subclass can concatenate it and a caller can change
    /// the result without affecting later reads.
    /// </summary>
    protected static List<Type> GeneralRareTalents => new List<Type>
    {
        typeof(SuperAbilityPowerUpTalent), typeof(SuperAttackSpeedUpTalent), typeof(SuperCooldownReductionTalent),
        typeof(SuperCritUpTalent), typeof(SuperDamageUpTalent), typeof(SuperHealthUpTalent),
        typeof(SuperLuckUpTalent), typeof(SuperMPRegenRateTalent), typeof(SuperMaximumMPTalent),
        typeof(SuperRangeUpTalent)
    };

    protected static List<Type> GeneralEpicTalents => new List<Type>
    {
        typeof(AvericeTalent), typeof(BalanceTalent),
        typeof(BiggerIsBetterTalent), typeof(BloodPactTalent),
        typeof(CriticalThinkingTalent), typeof(CursedSteelTalent), typeof(DeepLearningTalent),
        typeof(DissertationTalent), typeof(EpicCollectorTalent), typeof(EssenceThiefTalent),
        typeof(ExtraBarrelTalent), typeof(IronQuiverTalent), typeof(LargeningTalent), typeof(LiquidAssetsTalent),
        typeof(MagicalKasaTalent), typeof(MindstoneTalent), typeof(RerollTalent), typeof(SeeingDoubleTalent),
        typeof(SharpshooterTalent), typeof(ShredTalent), typeof(StudiousTalent), typeof(TheOneRingTalent),
        typeof(ThirdHitTalent), typeof(UnburdenedTalent), typeof(VirtuosoTalent)
    };

    protected static List<Type> GeneralLegendaryTalents => new List<Type>
    {
        typeof(AncientTabletTalent), typeof(ArcReactorTalent), typeof(InSeasonTalent),
        typeof(TestRunTalent), typeof(TheBigGunsTalent), typeof(TimeDistortionTalent), typeof(TycoonTalent)
    };

    private static List<Type> GeneralPortalTypes => new List<Type>
    {
        typeof(ChromaticPortalTalent), typeof(ChronoPortalTalent), typeof(EchoingPortalTalent), typeof(ElectricPortalTalent),
        typeof(FarseerPortalTalent), typeof(FocussedPortalTalent), typeof(GamblersPortalTalent), typeof(GloriousPortalTalent),
        typeof(HaloPortalTalent), typeof(InsightfulPortalTalent), typeof(MetallicPortalTalent), typeof(MicroPortalTalent),
        typeof(PrestigiousPortalTalent), typeof(ProsperousPortalTalent), typeof(TelePortalTalent), typeof(WastelandPortalTalent)
    };

    // The second trait choice upgrades the first block's core ability (AbilityUpgradeATalent / BTalent read its choice)
    protected static ClassTraitBlock AbilityUpgradeBlock => new ClassTraitBlock(typeof(AbilityUpgradeATalent), typeof(AbilityUpgradeBTalent));

    /// <summary>
    /// Stats every class treats as primary; PrimaryStats puts these ahead of the subclass's own
    /// ClassPrimaryStats.
    /// </summary>
    private static List<CombatStat> GeneralPrimaryStats => new List<CombatStat>
    {
        CombatStat.AttackDamage, CombatStat.AttackSpeed, CombatStat.CriticalStrikeRating, CombatStat.Range,
        CombatStat.Luck, CombatStat.ExperienceGain
    };

    public string ReferenceName => GetType().Name;
    /// <summary>
    /// Strips the suffix from the type name, so SummonerClass gives Summoner, which then forms the
    /// localisation keys below.
    /// </summary>
    protected string ClassName => ReferenceName.Replace("Class", "");
    public string DisplayName => Localize("Class-" + ClassName + "-Name");
    public string Description => Localize("Class-" + ClassName + "-Description");
    /// <summary>
    /// The localised unlock text takes the mastery requirement as its format argument, so the
    /// Summoner's text is filled with 6.
    /// </summary>
    public string UnlockDescription => string.Format(Localize("Class-" + ClassName + "-Unlock"), UnlockMasteryRequirement);

    /// <summary>
    /// Read from SaveManager on each access, so Level and the trait choices reflect the save at the
    /// moment of reading.
    /// </summary>
    public ClassData ClassData => SaveManager.GetClassData(ReferenceName);
    public int Level => ClassData.Level;
    public float ExperienceIntoLevelRatio => ClassData.ExperienceIntoLevelRatio;

    protected virtual int UnlockMasteryRequirement => 0;
    /// <summary>
    /// With the default requirement of 0, a class is unlocked whenever the highest completed
    /// mastery is 0 or more.
    /// </summary>
    public virtual bool Unlocked => SaveManager.GetHighestMasteryLevelComplete() >= UnlockMasteryRequirement;
    public virtual bool Hidden => false;
    public bool ClassIsDiscoverable => !Hidden;

    public virtual bool HasQuests => false;
    public virtual bool HasClans => false;
    public virtual bool HasTalentShops => false;
    public virtual bool HasAbilities => true;
    public virtual bool HasStrikableAttacks => false;
    public virtual bool RotateAmmo => true;
    public virtual bool StretchedBasicAttacks => false;
    public virtual bool StretchedBasicAttackCollider => false;
    public virtual bool ShouldAnimateAttacksWhileBlinded => false;
    public virtual bool UnlockTalentsInsteadOfPackagesFromClassLevels => false;
    public virtual int MaximumHelperCount => 10;
    public virtual ComboType ComboType => ComboType.Kills;
    /// <summary>
    /// True while at least one legendary type is left in this run's pool; AddRandomLegendaryTalents
    /// removes each one it grants. Reading this creates run data if there is none yet.
    /// </summary>
    public bool CanGetRandomLegendary => RunData.LegendaryTypes.Count > 0;

    public virtual Type TalentStructureType => typeof(TileTalentStructure);
    public virtual List<Type> PortalTypes => GeneralPortalTypes;
    public List<Type> WavesModePortalBans => new List<Type> { typeof(MetallicPortalTalent), typeof(PrestigiousPortalTalent), typeof(ValorousPortalTalent) };

    protected abstract string AmmoReference { get; }
    protected abstract Type ResourceType { get; }
    protected abstract List<CombatStat> ClassPrimaryStats { get; }
    protected abstract List<ClassTraitBlock> TraitBlocks { get; }
    protected abstract List<Type> TalentPackageTypes { get; }
    protected abstract List<Type> RelicTypes { get; }

    public abstract Dictionary<Type, int> PoolSizeByCommonTalent { get; }
    public abstract List<Type> BaseRareTalents { get; }
    public abstract List<Type> BaseEpicTalents { get; }
    public abstract List<Type> BaseLegendaryTalents { get; }
    public abstract List<Type> BaseMythicTalents { get; }
    public abstract List<Type> BaseAbilities { get; }

    /// <summary>
    /// Cached per instance: runData is rebuilt by GenerateNewRunData, relics by GetRelics(true),
    /// and the character sheet only when RegenerateAllRunData replaces the instance.
    /// </summary>
    private PlayerClassRunData runData;
    private CharacterSheet characterSheet;
    private List<CombatStat> primaryStats;
    private List<ClassTraitBlock> classTraitBlocks;
    /// <summary>
    /// Holds the block-0 choice index that classTraitBlocks was built with, compared on every read
    /// of ClassTraitBlocks.
    /// </summary>
    private int classTraitBlocksCoreChoice;
    private List<Relic> relics;

    public PlayerClassRunData RunData => GetOrCreateRunData();
    /// <summary>
    /// Built on first read and then kept. AddPrimaryStat appends to this same cached list for the
    /// rest of the instance's life.
    /// </summary>
    public List<CombatStat> PrimaryStats => primaryStats ?? (primaryStats = GeneralPrimaryStats.Concat(ClassPrimaryStats).ToList());
    // Made again when the first block's choice changes, so the upgrade traits name the core ability chosen
    public List<ClassTraitBlock> ClassTraitBlocks
    {
        get
        {
            if (classTraitBlocks == null || classTraitBlocksCoreChoice != ChosenTraitIndex(0))
            {
                // TraitBlocks is abstract; in SummonerClass it returns a new list on each read, so
                // this caches one set for repeated reads.
                classTraitBlocks = TraitBlocks;
                classTraitBlocksCoreChoice = ChosenTraitIndex(0);
            }
            return classTraitBlocks;
        }
    }

    public CharacterSheet CharacterSheet
    {
        get
        {
            // Created once per instance. Resource type, luck-to-gold and base attack damage are
            // set before the subclass hook, so SetUpCharacterSheet can override them.
            if (characterSheet == null)
            {
                characterSheet = new CharacterSheet();
                characterSheet.ResourceType = ResourceType;
                characterSheet.LuckGrantsGold = ResourceType == typeof(Gold); // only gold classes are given coins by luck ("A class other than Bandit got a gold coin!")
                characterSheet.AttackDamage = NORMAL_ATTACK_DAMAGE;
                SetUpCharacterSheet(characterSheet);
            }

            // Ammo and orbital are filled separately from creation. With no ResourcesManager
            // available the sheet comes back with them null, and a later read fills them once the
            // manager exists.
            ResourcesManager resources_manager = Manager.Get<ResourcesManager>();

            if (characterSheet.CurrentAmmo == null && resources_manager != null)
            {
                characterSheet.CurrentAmmo = GetAmmoPrefab(resources_manager);
            }

            if (characterSheet.CurrentOrbital == null && resources_manager != null)
            {
                characterSheet.CurrentOrbital = resources_manager.GetAbilityPrefab(ORBITAL_REFERENCE).GetComponent<Attack>();
            }

            return characterSheet;
        }
    }

    /// <summary>
    /// Hook for subclasses to adjust a newly made sheet; the base keeps the defaults.
    /// </summary>
    protected virtual void SetUpCharacterSheet(CharacterSheet character_sheet) { }

    protected virtual Attack GetAmmoPrefab(ResourcesManager resources_manager)
    {
        GameObject ammo = resources_manager.GetAbilityPrefab(AmmoReference);
        // Yields null when no prefab is found for AmmoReference, which leaves CurrentAmmo null so
        // the next CharacterSheet read tries again.
        return ammo != null ? ammo.GetComponent<Attack>() : null;
    }

    private static List<PlayerClass> CreateClasses() => new List<PlayerClass>
    {
        new ArcherClass(), new WizardClass(), new WarriorClass(), new SummonerClass(), new BanditClass(), new AlchemistClass(), new NinjaClass()
    };

    /// <summary>
    /// Accepts either the type name or the stripped class name, such as SummonerClass or Summoner;
    /// returns null when no class matches.
    /// </summary>
    public static PlayerClass GetClassOfName(string reference) => Classes.FirstOrDefault(c => c.ReferenceName == reference || c.ClassName == reference);

    // Fresh instances give every class a new character sheet, run data and challenge flags for the next run
    public static void RegenerateAllRunData() => Classes = CreateClasses();

    /// <summary>
    /// The RunData property goes through here, so the first read builds run data from the save.
    /// </summary>
    public PlayerClassRunData GetOrCreateRunData()
    {
        if (runData == null)
        {
            GenerateNewRunData();
        }
        return runData;
    }

    // A run starts with a few of the unlocked packages active; the others can be discovered on the tree
    public void GenerateNewRunData()
    {
        // Ordering by a random key shuffles the unlocked packages; with fewer than three unlocked,
        // all become active and none are left to discover. runData is still null during this call,
        // so every package counts as not active.
        List<TalentPackage> unlocked = GetUnlockedTalentPackages().OrderBy(p => UnityEngine.Random.value).ToList();
        runData = new PlayerClassRunData(this, unlocked.Take(ACTIVE_PACKAGE_COUNT).ToList(), unlocked.Skip(ACTIVE_PACKAGE_COUNT).ToList());
    }

    /// <summary>
    /// Uses the given packages as the only active ones and leaves nothing to discover, so
    /// TalentPackagesCanBeDiscovered is false for this run.
    /// </summary>
    public void GenerateNewRunData(List<TalentPackage> active_packages) => runData = new PlayerClassRunData(this, active_packages, new List<TalentPackage>());

    public bool CompletionWillUnlockClass(int highest_mastery_complete, int mastery_level)
    {
        // True only when this completion crosses the requirement. With a requirement of 6, a
        // previous best of 5 and a completed mastery of 6 give true, while a previous best of 6
        // gives false.
        return highest_mastery_complete < UnlockMasteryRequirement && mastery_level >= UnlockMasteryRequirement;
    }

    /// <summary>
    /// Compares the saved class level with CoreTalentUnlockLevels, so block 1 opens at level 7.
    /// </summary>
    public bool TraitIsUnlocked(int trait_block_index) => Level >= CoreTalentUnlockLevels[trait_block_index];

    private int ChosenTraitIndex(int trait_block_index)
    {
        int[] indices = ClassData.TraitBlockIndices;
        // A missing or shorter saved index array falls back to choice 0 for that block.
        return indices != null && trait_block_index < indices.Length ? indices[trait_block_index] : 0;
    }

    public void ApplyClassTraits()
    {
        RunManager run_manager = Manager.Get<RunManager>();
        classTraitBlocks = null; // the run's own trait talents: those the run setup showed were made in the menu, outside any run

        // Blocks still locked at the current class level are skipped, so a level-5 class applies
        // only block 0.
        for (int i = 0; i < ClassTraitBlocks.Count; i++)
        {
            if (!TraitIsUnlocked(i))
            {
                continue;
            }

            // Takes the talent at the saved choice index from this block's options and records it
            // on the sheet as an added trait.
            Talent trait = ClassTraitBlocks[i].GetChoiceTalents[ChosenTraitIndex(i)];
            CharacterSheet.AddedTraits.Add(trait);

            // Every chosen trait is learnt for free; the first block's ability also becomes the talent tree's default talent
            run_manager.AddTalentForFree(trait);
        }
    }

    /// <summary>
    /// Marks every option of each unlocked block as discovered, not only the chosen one.
    /// </summary>
    public void EnsureTraitDiscovery()
    {
        for (int i = 0; i < ClassTraitBlocks.Count; i++)
        {
            if (TraitIsUnlocked(i))
            {
                ClassTraitBlocks[i].GetChoiceTalents.ForEach(t => SaveManager.AddTalentDiscovery(t, this));
            }
        }
    }

    public virtual void ApplyModeSpecificModifications(GameMode game_mode) { }

    public void AddPrimaryStat(CombatStat combat_stat)
    {
        // A stat already present is neither added twice nor announced; the event fires only for a
        // new stat.
        if (!PrimaryStats.Contains(combat_stat))
        {
            PrimaryStats.Add(combat_stat);
            Run.OnCombatStatAdded.Invoke();
        }
    }

    public static string GetCombatStatName(CombatStat combat_stat) => Localize("CombatStat-" + combat_stat + "-Name");

    public static string GetCombatStatDescription(CombatStat combat_stat) => Localize("CombatStat-" + combat_stat + "-Description");

    /// <summary>
    /// Counts the boundaries reached: 9 gives 0, 25 gives 2 and 1000 gives 6.
    /// </summary>
    public int GetComboLevel(int combo_count) => KillComboLevelBoundaries.Count(b => combo_count >= b);

    /// <summary>
    /// The reverse lookup: level 2 gives 25, level 0 or below gives 0, and levels past the last
    /// boundary clamp to 400.
    /// </summary>
    public int GetComboLevelBoundaryForComboLevel(int combo_level) => combo_level <= 0 ? 0 : KillComboLevelBoundaries[Mathf.Min(combo_level, KillComboLevelBoundaries.Count) - 1];

    public string GetComboLevelNameForComboCount(int combo_count) => GetComboLevelNameForComboLevel(GetComboLevel(combo_count));

    /// <summary>
    /// Level 0 has no name and yields an empty string; other levels use a numbered localisation
    /// key.
    /// </summary>
    public static string GetComboLevelNameForComboLevel(int combo_level) => combo_level <= 0 ? "" : Localize("General-ComboLevel-" + combo_level);

    /// <summary>
    /// Returns the cached relics unless create_new is set. A rebuild makes one relic per RelicTypes
    /// entry and gives each its index in that list.
    /// </summary>
    public List<Relic> GetRelics(bool create_new)
    {
        if (create_new || relics == null)
        {
            relics = RelicTypes.Select(t => (Relic)Activator.CreateInstance(t)).ToList();

            for (int i = 0; i < relics.Count; i++)
            {
                relics[i].Initialise(this, i);
            }
        }
        return relics;
    }

    /// <summary>
    /// Creates new package instances on every call, which is why the code here matches packages by
    /// ID.
    /// </summary>
    public List<TalentPackage> GetAllTalentPackages() => TalentPackageTypes.Select(t => (TalentPackage)Activator.CreateInstance(t)).ToList();

    /// <summary>
    /// Unlocked packages that are not active in the run, followed by unlocked ones that are active.
    /// </summary>
    private List<TalentPackage> GetUnlockedTalentPackages() => GetTalentPackagesOfState(true, false).Concat(GetTalentPackagesOfState(true, true)).ToList();

    public List<TalentPackage> GetTalentPackagesOfState(bool unlocked, bool active_in_run)
    {
        // IDs the save lists for this class; membership in this array decides whether a package
        // counts as unlocked.
        string[] unlocked_ids = ClassData.GetTalentPackageIDs(this, false);

        // Reads the runData field rather than RunData, so this never creates run data; before any
        // exists, every package counts as not active.
        return GetAllTalentPackages().Where(p => unlocked_ids.Contains(p.ID) == unlocked
            && (runData != null && runData.ActiveTalentPackages.Exists(a => a.ID == p.ID)) == active_in_run).ToList();
    }

    /// <summary>
    /// Offers up to three random packages that are still locked and not active; the list is empty
    /// when none remain.
    /// </summary>
    public List<TalentPackage> GenerateTalentPackageChoice() => GetTalentPackagesOfState(false, false).OrderBy(p => UnityEngine.Random.value).Take(CHOICE_COUNT).ToList();

    public virtual List<Type> GetAllClassLevelTalentUnlocks() => new List<Type>();

    /// <summary>
    /// Offers up to three class-level unlock talents the save has not recorded yet, each made as a
    /// fresh talent. The base list is empty, so nothing is offered unless a subclass overrides
    /// GetAllClassLevelTalentUnlocks.
    /// </summary>
    public List<Talent> GenerateClassLevelTalentChoice()
    {
        string[] unlocked = ClassData.ClassLevelTalentUnlockReferences;

        return GetAllClassLevelTalentUnlocks().Where(t => !unlocked.Contains(t.Name)).OrderBy(t => UnityEngine.Random.value).Take(CHOICE_COUNT)
            .Select(t => CreateTalent(t)).ToList();
    }

    /// <summary>
    /// Every class-level unlock type maps to the same localised text, looked up once.
    /// </summary>
    public Dictionary<Type, string> GetAppearsInDescriptionsByTalentType()
    {
        string description = Localize("Compendium-AppearsInStandardRun");
        return GetAllClassLevelTalentUnlocks().ToDictionary(t => t, t => description);
    }

    /// <summary>
    /// Only commons whose run pool size is above zero are allowed.
    /// </summary>
    public List<Type> GetAllAllowedCommonTalents() => RunData.PoolSizeByCommonTypes.Where(p => p.Value > 0).Select(p => p.Key).ToList();

    public Type GetRandomAbilityType()
    {
        // Reads the field so no sheet is created here; with no sheet, every ability counts as
        // unowned.
        List<Type> owned = characterSheet == null ? new List<Type>() : characterSheet.AbilityList.Select(a => a.GetType()).ToList();
        List<Type> unowned = RunData.AbilityTypes.Where(t => !owned.Contains(t)).ToList();
        // Prefers abilities the player lacks. When all are owned it picks from the whole pool, and
        // it returns null if the pool is empty.
        return GetRandomType(unowned.Count > 0 ? unowned : RunData.AbilityTypes);
    }

    public Type GetRandomTalentType(TalentRarity rarity, bool from_shop = false, bool ignore_pool_sizes = false)
    {
        switch (rarity)
        {
            case TalentRarity.Common:
                // Pool sizes act as weights for commons; entries at zero are left out.
                List<KeyValuePair<Type, int>> commons = RunData.PoolSizeByCommonTypes.Where(p => p.Value > 0).ToList();

                if (ignore_pool_sizes)
                {
                    return GetRandomType(commons.Select(p => p.Key).ToList());
                }

                // Draws an integer below the total weight and walks the list subtracting weights.
                // With weights 3 and 2 the total is 5: rolls 0 to 2 give the first type and 3 to 4
                // the second.
                int roll = UnityEngine.Random.Range(0, commons.Sum(p => GetCommonWeight(p)));

                foreach (KeyValuePair<Type, int> pair in commons)
                {
                    roll -= GetCommonWeight(pair);

                    if (roll < 0)
                    {
                        return pair.Key;
                    }
                }
                // Reached only when no common has a positive pool, as the walk then has no
                // entries.
                return null;

            // The shop draws from its own copies of the rare and epic pools; legendary and mythic
            // picks ignore from_shop.
            case TalentRarity.Rare: return GetRandomType(from_shop ? RunData.ShopRareTypes : RunData.RareTypes);
            case TalentRarity.Epic: return GetRandomType(from_shop ? RunData.ShopEpicTypes : RunData.EpicTypes);
            case TalentRarity.Legendary: return GetRandomType(RunData.LegendaryTypes);
            case TalentRarity.Mythic: return GetRandomType(RunData.MythicTypes);
        }
        return null;
    }

    // The perk talents (Deadly Focus, Perfect Aim, ...) make their common talent appear twice as often
    private int GetCommonWeight(KeyValuePair<Type, int> pair)
    {
        // Reads the field, so before a sheet exists no common is favoured.
        CharacterSheet sheet = characterSheet;

        bool favoured = sheet != null && ((sheet.HasDeadlyFocus && pair.Key == typeof(RangeUpTalent))
            || (sheet.HasPerfectAim && pair.Key == typeof(CritUpTalent))
            || (sheet.IsBeserker && pair.Key == typeof(AttackSpeedUpTalent))
            || (sheet.IsAdept && pair.Key == typeof(ExperienceUpTalent))
            || (sheet.IsAstute && pair.Key == typeof(MaximumMPTalent))
            || (sheet.IsBlademaster && pair.Key == typeof(ParryUpTalent)));

        // A favoured pool size of 2 weighs 4, doubling its share of the roll against the others.
        return favoured ? pair.Value * 2 : pair.Value;
    }

    public void AddRandomCommonTalents(int count) => AddRandomCommonTalents(count, new List<Type>());

    // Cycles through the allowed commons in a random order, so a count of N times their number gives N of each
    public void AddRandomCommonTalents(int count, List<Type> excluded_types)
    {
        // The shuffled order is fixed before the loop. Excluded types and commons with empty pools
        // never appear, and an empty list makes the loop grant nothing.
        List<Type> commons = GetAllAllowedCommonTalents().Where(t => !excluded_types.Contains(t)).OrderBy(t => UnityEngine.Random.value).ToList();

        for (int i = 0; i < count && commons.Count > 0; i++)
        {
            LearnTalent(commons[i % commons.Count]);
        }
    }

    public void AddRandomLegendaryTalents(int count, List<Type> excluded_types)
    {
        for (int i = 0; i < count; i++)
        {
            // Exclusions are applied again on each pass. Null means no allowed type remains, so
            // the method stops early and may grant fewer than count.
            Type type = GetRandomType(RunData.LegendaryTypes.Where(t => !excluded_types.Contains(t)).ToList());

            if (type == null)
            {
                return;
            }

            // Removing the type from the run's pool prevents repeats and keeps it out of later
            // legendary draws this run.
            RunData.LegendaryTypes.Remove(type);
            LearnTalent(type);
        }
    }

    public void AddOverpoweredBuild()
    {
        // Grants five copies of each allowed common, then three legendaries drawn without repeats.
        AddRandomCommonTalents(GetAllAllowedCommonTalents().Count * 5);
        AddRandomLegendaryTalents(3, new List<Type>());
    }

    private static Talent CreateTalent(Type type)
    {
        Talent talent = (Talent)Activator.CreateInstance(type);
        talent.Initialise(-1);
        return talent;
    }

    private static void LearnTalent(Type type) => Manager.Get<RunManager>().AddTalentForFree(CreateTalent(type));

    /// <summary>
    /// Uniform pick, with null for an empty list, which AddRandomLegendaryTalents treats as the end
    /// of its picks.
    /// </summary>
    private static Type GetRandomType(List<Type> types) => types.Count == 0 ? null : types[UnityEngine.Random.Range(0, types.Count)];

    private static string Localize(string key) => Manager.Get<LocalizationManager>().GetLocalizedValue(key);

    /// <summary>
    /// Builds a one-shot FireProjectileExecution with a single tag. A fired bullet is marked as
    /// coming from a talent rather than an ability, and null is passed back unchanged when nothing
    /// was fired.
    /// </summary>
    protected static Bullet FireClassProjectile(string prefab_reference, string tag, Direction direction, Vector2 position, float range, float speed, int damage)
    {
        FireProjectileExecution execution = new FireProjectileExecution()
        {
            ProjectilePrefab = Manager.Get<ResourcesManager>().GetAbilityPrefab(prefab_reference),
            ProjectileRange = range,
            ProjectileSpeed = speed,
            FirePosition = position,
            Damage = damage,
            Direction = direction,
            Tags = new List<string> { tag }
        };

        Bullet bullet = execution.FireProjectile();

        if (bullet != null)
        {
            bullet.IsAbility = false;
            bullet.FromTalent = true;
        }
        return bullet;
    }

    // Gravestones, runes and prisms stand still in their lane until struck, the lane's oldest making room past its maximum, and
    // break at the end of the night unless told otherwise
    protected static Bullet SpawnLaneObject(Dictionary<Direction, List<Attack>> objects_per_lane, int maximum_per_lane, string prefab_reference, string tag,
        Direction direction, Vector3 position, int damage, bool breaks_at_night_end = true)
    {
        if (!objects_per_lane.ContainsKey(direction))
        {
            objects_per_lane[direction] = new List<Attack>();
        }

        List<Attack> lane_objects = objects_per_lane[direction];
        // Pruning destroyed or dead entries first keeps them from counting toward the maximum;
        // Unity's equality treats destroyed objects as null.
        lane_objects.RemoveAll(a => a == null || a.Dead);

        // A negative maximum means no limit; otherwise only the oldest entry is removed, once per
        // spawn.
        if (maximum_per_lane >= 0 && lane_objects.Count >= maximum_per_lane)
        {
            lane_objects[0].Die();
            lane_objects.RemoveAt(0);
        }

        // Fired with speed 0 and a fixed range of 100, so the object stays where it was spawned.
        Bullet lane_object = FireClassProjectile(prefab_reference, tag, direction, position, LANE_OBJECT_RANGE, 0f, damage);

        if (lane_object != null)
        {
            lane_object.StopMovement = true;
            lane_object.SetStrikable();
            if (breaks_at_night_end)
            {
                lane_object.SetDieOnNightEnd();
            }
            // Only spawned objects are tracked, so a failed spawn adds nothing to the lane list.
            lane_objects.Add(lane_object);
        }
        return lane_object;
    }

    protected static RunManager Run => Manager.Get<RunManager>();

    /// <summary>
    /// Needs a running RunManager that has a player instance.
    /// </summary>
    protected static Vector3 PlayerPosition => Run.PlayerInstance.transform.position;
}
