/*
 * Tracks the state of a single run: player experience and level, combo meter, talents, abilities,
 * health and resource caps, quests, clans and the class experience granted at the end. Awake
 * caches the other managers, subscribes to level-phase and enemy-kill events, then sets the class
 * before the game mode and the first quest, because both read CharacterClass. Update polls the two
 * quest slots every frame and refills them as they complete. Most gameplay changes go through
 * public methods here that update CharacterSheet and then raise one of the many UnityEvents, so
 * other systems react without polling. KillPlayer and CompleteRun end the run and fill in the
 * unlock fields that end-of-run screens read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class RunManager : Manager
{
    [Header("Meta Game")]
    public int MasteryLevel;
    
    // Experience required per level grows linearly, and is multiplied by (1 + EXTRA_EXPERIENCE_RATIO_PER_FIFTY_LEVELS) for every 50 levels
    private const float EXTRA_EXPERIENCE_REQUIRED_PER_LEVEL = 1.25f;
    private const int BASE_EXPERIENCE_PER_LEVEL = 25;
    
    private const float EXTRA_EXPERIENCE_RATIO_PER_FIFTY_LEVELS = 0.37f;
    /// <summary>
    /// Every per-level requirement is scaled by this factor, so a requirement of 25 becomes 25000
    /// points; GainExperienceValue applies the same factor so fractional gains survive as whole
    /// numbers.
    /// </summary>
    public const int GLOBAL_EXPERIENCE_MULTIPLIER = 1000;
    private const float GLOBAL_EXPERIENCE_GAIN_MULTIPLIER = 1.75f;
    /// <summary>
    /// Level never reports more than this, and GainExperience stops adding experience once it is
    /// reached.
    /// </summary>
    public const int MAX_LEVEL = 2500;
    
    /// <summary>
    /// Cost of one level step, where index 0 is the step from level 1 to level 2. Index 0: 25 +
    /// floor(0) = 25, effective level 1, floor(1/50) = 0, so 25 * 1.37^0 * 1000 = 25000. Index 48:
    /// 25 + 60 = 85, floor(49/50) = 0, giving 85000. Index 49: 25 + floor(61.25) = 86, floor(50/50)
    /// = 1, so round(86 * 1.37) = 118, giving 118000.
    /// </summary>
    public long ExperienceRequiredForLevelIndex(int level_index)
    {
        var base_exp_required = BASE_EXPERIENCE_PER_LEVEL + Mathf.FloorToInt(level_index * EXTRA_EXPERIENCE_REQUIRED_PER_LEVEL);
        
        // The multiplier steps up when the effective level reaches a multiple of 50, one index
        // earlier than the raw index would.
        int effective_level = level_index + 1; 
        
        return (long)Mathf.Round(base_exp_required * Mathf.Pow(1 + EXTRA_EXPERIENCE_RATIO_PER_FIFTY_LEVELS, Mathf.Floor(effective_level / 50f))) * GLOBAL_EXPERIENCE_MULTIPLIER;
    }
    
    /// <summary>
    /// Level is 1-based and step indices are 0-based, so level 1 asks for index 0, which is 25000.
    /// </summary>
    public long ExperienceForNextLevelUp => ExperienceRequiredForLevelIndex(Level - 1); // Returns how much experienced is required to level up to the next level
    
    public long ExperienceIntoLevel // Returns how much experienced has been gained this level, so it starst at 0
    { 
        get
        {
            // Walks the step costs from index 0 and subtracts each one that is fully paid; what is
            // left is progress into the current level. This loop has no MAX_LEVEL clamp.
            long counter = CharacterSheet.ExperiencePoints;
            int i = 0;
            for (; counter >= ExperienceRequiredForLevelIndex(i); counter -= ExperienceRequiredForLevelIndex(i), i++) {}

            return counter;
        } 
    }   

    public int Level // Returns what level you are currently at 
    { 
        get 
        {
            // Same walk as ExperienceIntoLevel, but counts the completed steps. 0 points gives 0
            // steps and level 1; 25000 points pays index 0, leaves 0, which is below index 1's
            // 26000, so level 2.
            long counter = CharacterSheet.ExperiencePoints;
            int loops = 0;
            
            for (; counter >= ExperienceRequiredForLevelIndex(loops); counter -= ExperienceRequiredForLevelIndex(loops), loops++){} 
            return Mathf.Min(MAX_LEVEL, loops+1);
        } 
    }    
    //This is a notably slow process compared to where it could probably be which is why MAX_LEVEL was added as a clamp
    public long GetTotalExperienceRequiredForLevel(int level) {

        long total_exp = 0;
        // Sums steps 0 to level-2. Level 1 gives 0, level 2 gives 25000, level 3 gives 25000 +
        // 26000 = 51000.
        for(int i=0; i<level-1; i++)
        {
            total_exp += ExperienceRequiredForLevelIndex(i);
        }
        return total_exp;
    }

    //Returns how many stacks we currently have for the combo modifier 
    public int GetCurrentComboLevel() => CharacterClass.GetComboLevel(GetCurrentComboCount());

    public int GetCurrentComboCount() => CharacterSheet.GetComboCount(CharacterClass.ComboType);

    public string GetCurrentComboLevelName() => CharacterClass.GetComboLevelNameForComboCount(GetCurrentComboCount());
    /// <summary>
    /// Count of every entry in PurchasedTalents, including free ones.
    /// </summary>
    public int PurchasedTalentCount => CharacterSheet.PurchasedTalents.Count;

    public int AddedTraitsCount => CharacterSheet.AddedTraits.Count;
    // Total available talents when leveling up
    public int TalentPointsRemaining
    {
        get
        {
            // Sheets that cannot gain talent points report none, whatever their level.
            if (!CharacterSheet.CanGainTalentPoints)
                return 0;

            // One point per level above 1, minus what was spent. Level 3 with 1 point spent gives
            // 3 - 1 - 1 = 1.
            var points_remaining = Level - TalentPointsSpent - 1;
            return Mathf.Max(0, points_remaining); // Clamps to positive numbers
        }
    }

    public int NextMasteryLevel => MasteryLevel + 1;
    public int NextBonusUnlockMasteryLevel => MasteryLevel + 2;
    
    private const int MAX_HITS_TAKEN_FOR_BONUS = 4;
    
    /// <summary>
    /// Four or fewer hits across the run qualify; ExecuteRunCompletion also needs the mastery
    /// manager to allow the bonus.
    /// </summary>
    public bool ShouldUnlockBonusMasteryLevel => statisticsManager.RunTotalHitsTaken <= MAX_HITS_TAKEN_FOR_BONUS;
    
    /// <summary>
    /// Keeps the player's x and z and pins y at 0.5.
    /// </summary>
    public Vector3 PlayerFlooredPosition => new Vector3(PlayerInstance.transform.position.x, 0.5f, PlayerInstance.transform.position.z);
    
    /// <summary>
    /// Compares the current unlocked-relic count with the snapshot SetClass takes. runStartRelics
    /// is -1 until SetClass runs, so any count of 0 or more returns true before that.
    /// </summary>
    public bool RelicsUnlocked => GetUnlockedRelics() > runStartRelics;
    
    public const float BASE_EXPERIENCE_MULTIPLIER = 1f;
    /// <summary>
    /// The two ratios are declared here but not read anywhere in this class.
    /// </summary>
    public const float BLOCK_DAMAGE_TAKEN_RATIO = 0.50f;
    public const float BLOCK_DAMAGE_REDUCTION_RATIO = 0.50f;
    
    public const int MAXIMUM_ABILITIES = 4;
    
    [Header("Character Sheet")]
    public PlayerUnit PlayerInstance;

    /// <summary>
    /// Taken from CharacterClass in SetClass and never replaced separately, so the sheet and the
    /// class always belong together.
    /// </summary>
    public CharacterSheet CharacterSheet;
    public PlayerClass CharacterClass;
    public TalentShopContents TalentShopContents;
    public CharacterSkin CharacterSkin;
    /// <summary>
    /// Quest slot 0; Update and GenerateNewQuest(0) replace it when it completes.
    /// </summary>
    public Quest CurrentQuest; // Refers to if a quest is actively being progressed
    /// <summary>
    /// Quest slot 1; stays null until the sheet reports HasSecondQuest.
    /// </summary>
    public Quest CurrentSecondQuest;
    public int QuestsComplete;
    public GameMode GameMode;

    /// <summary>
    /// Null until GenerateClans runs. The null check is what stops a second generation, and it
    /// tells SetClanRestriction whether to filter now or later.
    /// </summary>
    public List<Clan> ActiveClans;
    
    /// <summary>
    /// Empty means use each clan's default activation. A non-empty list names the only clan types
    /// that may be generated.
    /// </summary>
    public List<string> AllowedClans = new();
    
    
    [Header("Run Statistics")]
    public int RunSeed = -1; // Saves a copy of the RNG seed, which when used for the generation will produce an identical result
    public int Kills; // How many targets the player killed this run 
    /// <summary>
    /// Added to by AddTalent and taken away by AddTalentForFree; TalentPointsRemaining subtracts
    /// it.
    /// </summary>
    public int TalentPointsSpent;
    // Number of relics unlocked when the run started
    private int runStartRelics = -1;
    
    //UI related
    public bool RunMarkedComplete;
    public Sprite KillingEnemySprite;
    public Color KillingEnemyColor;
    
    [Header("Player Info (Debug Only")]
    public int HighestMasteryLevelUnlocked = -1;
    
    
    [Header("Progress Info")]
    public int ClassLevelAtStartOfRun;
    public int ChallengesUnlockedAtStartOfRun;
    public float ClassExperienceRatioAtStartOfRun;

    /// <summary>
    /// Set by ExecuteRunCompletion only when a victory outside a challenge can unlock the next
    /// level.
    /// </summary>
    public int MasteryLevelUnlocked = -1; // -1 means mastery level has not progressed
    public int BonusMasteryLevelUnlocked = -1;
    public bool ChallengeRewardUnlocked; // Whether dying or winning will unlock a challenge reward as a result of this run
    public PlayerClass UnlockedPlayerClass; // This will be populated to show the true player class should a new one be unlocked with these results

    /// <summary>
    /// Extra class experience per night for each mastery level. At mastery 2 that adds 10 a night.
    /// </summary>
    private const int PER_DAY_PER_MASTERY_BONUS_EXPERIENCE = 5;
    private const int BASE_CLASS_EXPERIENCE_GAINED_PER_DAY = 3;
    private const int BASE_CLASS_EXPERIENCE_GAINED_PER_WAVE = 6;
    private const int COMMON_RELIC_EXPERIENCE_PER_WAVE = 3;
    private const int RARE_RELIC_EXPERIENCE_PER_WAVE = 6;
    private const int EPIC_RELIC_EXPERIENCE_PER_WAVE = 15;
    private const int LEGENDARY_RELIC_EXPERIENCE_PER_WAVE = 30;
    private const int MYTHIC_RELIC_EXPERIENCE_PER_WAVE = 50;
    /// <summary>
    /// Mastery level assumed in place of the real one while a challenge is running.
    /// </summary>
    private const int CHALLENGE_PROJECTED_MASTERY_LEVEL = 5;
    private const int MINIMUM_CHALLENGE_BONUS_EXPERIENCE = 100;
    private const int ENDLESS_NIGHTMARE_EXPERIENCE_PER_SECOND = 5;

    [System.NonSerialized]
    public UnityEvent OnClassSet = new();

    public bool ClassIsSet;

    [System.NonSerialized]
    public UnityEvent OnPlayerDied = new();
    [System.NonSerialized]
    public UnityEvent OnPlayerRessurected = new();

    [System.NonSerialized]
    public UnityEvent OnPlayerLevelUp = new();

    [System.NonSerialized]
    public UnityEvent<int> OnComboLevelIncreased = new();
    [System.NonSerialized]
    public UnityEvent OnComboMeterResetOrReduced = new();
    [System.NonSerialized]
    public UnityEvent OnComboMeterResetBlocked = new();

    [System.NonSerialized]
    public UnityEvent OnPlayerCrit = new();
    [System.NonSerialized]
    public UnityEvent OnPlayerBasicAttackDidntCrit = new();
    [System.NonSerialized]
    public UnityEvent OnPlayerAbilityCrit = new();
    [System.NonSerialized]
    public UnitEvent OnPlayerParry = new();

    [System.NonSerialized]
    public AttackHitEvent OnPlayerLifestealed = new(); // Triggers whenever the player successfully lifesteals. Is sent the attack details of the lifestealed attack.
    [System.NonSerialized]
    public UnityEvent OnPlayerLucked = new();
    [System.NonSerialized]
    public UnityEvent OnPlayerDamageTaken = new();
    [System.NonSerialized]
    public UnityEvent OnPlayerDamageTakenNonSelfInflicted = new();
    [System.NonSerialized]
    public UnityEvent OnPlayerHealed = new();

    [System.NonSerialized]
    public AbilityEvent OnAbilityUsed = new(); // Triggers whenever an ability has just been used.
    [System.NonSerialized]
    public AbilityEvent OnAbilityUseStarted = new(); // Triggers whenever an ability has just been started to be used.
    [System.NonSerialized]
    public AbilityEvent OnAbilityUsedFromTalent = new(); // Triggers whenever an ability has just been used as a result of a talent
    [System.NonSerialized]
    public AbilityTalentEvent OnAbilityGainedFromTalent = new(); // Triggers whenever an ability has been gained as a result of a talent
    [System.NonSerialized]
    public AbilityEvent OnAbilityGained = new(); // Triggers whenever an ability has been gained from any source
    [System.NonSerialized]
    public AbilityEvent OnDuplicateAbilityGained = new(); // Triggers whenever an ability is gained but the player already has a copy of the ability
    [System.NonSerialized]
    public AbilityEvent OnAbilityRecrafted = new(); // Triggers after shop exit whenever an ability has been recrafted from any source

    [System.NonSerialized]
    public UnityEvent OnRunComplete = new();

    [System.NonSerialized]
    public UnityEvent OnResourceAdded = new();
    [System.NonSerialized]
    public UnityEvent OnResourceRemoved = new();
    [System.NonSerialized]
    public UnityEvent<Helper> OnHelperDeathFromCollision = new();
    
    [System.NonSerialized]
    public UnityEvent OnMaxHealthAdded = new();
    [System.NonSerialized]
    public UnityEvent OnMaxHealthRemoved = new();
    
    [System.NonSerialized]
    public UnityEvent OnPlayerResourceRegenererated = new(); // Triggers on each tick of resource regeneration
    [System.NonSerialized]
    public UnityEvent OnPlayerHealthRegenererated = new(); // Triggers on each tick of health regeneration
    
    // State Loop Events
    [System.NonSerialized]
    public UnityEvent OnShopEntered = new();
    [System.NonSerialized]
    public UnityEvent OnPotionCraftingEntered = new();
    [System.NonSerialized]
    public UnityEvent OnNewTalentPackageDiscovery = new();
    [System.NonSerialized]
    public UnityEvent<TalentPackage, bool> OnTalentPackageLearnt = new();
    [System.NonSerialized]
    public UnityEvent OnShopExit = new();
    [System.NonSerialized]
    public UnityEvent OnShopRerolled = new();
    [System.NonSerialized]
    public UnityEvent OnShopRerollComplete = new();
    [System.NonSerialized]
    public TalentEvent OnTalentLearntFromShop = new();
    [System.NonSerialized]
    public TalentEvent OnTalentLearntFromClan = new();
    [System.NonSerialized]
    public TalentEvent OnTalentRemovedFromShop = new();
    [System.NonSerialized]
    public UnityEvent<HerbType> OnHerbAdded = new();
    [System.NonSerialized]
    public UnityEvent<HerbType, HerbType> OnHerbChoiceGenerated = new(); //The two herbs being presented to the player in the random herb choice
    [System.NonSerialized]
    public UnityEvent<Ability> OnPotionAbilityCrafted = new();
    [System.NonSerialized]
    public UnityEvent<List<HerbType>> OnPotionRecipeAddedToDeck = new();
    [System.NonSerialized]
    public UnityEvent OnCombatStatAdded = new();
    
    [System.NonSerialized]
    public AbilityEvent OnAbilityGainedCharges = new();
    [System.NonSerialized]
    public UnityEvent<Quest> OnQuestComplete = new();
    [System.NonSerialized]
    public UnityEvent<int> OnTrophiesAddedFromQuest = new(); // Will be supplied with an int value representing the amount of trophies the quest awarded
    
    [System.NonSerialized]
    public UnityEvent<Clan> OnClanVisited = new();
    [System.NonSerialized]
    public UnityEvent<Clan> OnClanRewarded = new();
    [System.NonSerialized]
    public UnityEvent<Clan> OnClanSkipped = new();

    [System.NonSerialized]
    public UnityEvent OnHonorTriggered = new(); // Triggers whenever an aloof enemy gets their honor
    [System.NonSerialized]
    public AttackEvent OnAttackDiedAtEndOfNight = new(); // Sends the attack which killed this unit
    [System.NonSerialized]
    public UnityEvent OnEdgeOfInfinityGained = new();

    [System.NonSerialized]
    public UnityEvent<GameMode> OnGameModeSet = new(); // Triggers whenever the game mode has been set
    /// <summary>
    /// Set by SetGameMode just before OnGameModeSet fires.
    /// </summary>
    public bool GameModeIsSet;

    [System.NonSerialized]
    public UnityEvent OnTallTaleProcced = new();
    [System.NonSerialized]
    public UnityEvent OnBarricadeIsOffscreen = new();
    [System.NonSerialized]
    public AttackEvent OnPrismStruck = new(); // Triggers whenever the player shoots a prism
    [System.NonSerialized]
    public AttackEvent OnGhostPistolAdded = new(); // Triggers whenever a Ghost Pistol shot is added to the game
    [System.NonSerialized]
    public AttackEvent OnGhostPistolDied = new(); // Triggers whenever a Ghost Pistol shot dies
    [System.NonSerialized]
    public UnityEvent OnFirstStrikeProcced = new();
    [System.NonSerialized]
    public UnityEvent OnGhostPistolFired = new();

    //*******//*******Private stuff below this point*******//*********/
    
    private LevelManager levelManager;
    private MasteryManager masteryManager;
    private ResourcesManager resourcesManager;
    private ChallengeManager challengeManager;
    private StatisticsManager statisticsManager;
    private TalentManager talentManager;
    private EndlessNightmareManager endlessNightmareManager;

    public const int LIFESTEAL_VALUE = 5;
    /// <summary>
    /// This constant is declared here but not read anywhere in this class.
    /// </summary>
    public const int MAGIC_POINT_TICK_VALUE = 5;
    
    /// <summary>
    /// Lower bound for generated seeds; any stored seed below it counts as unset.
    /// </summary>
    public const int SMALLEST_SEED = 1234;
    
    /// <summary>
    /// Hard cap on maximum health used by AddMaxHealth.
    /// </summary>
    public const int TOTAL_MAX_HEALTH_POINTS = 160;
    /// <summary>
    /// Floor on maximum health used by RemoveMaxHealth.
    /// </summary>
    public const int MINIMUM_MAX_HEALTH = 5;
    
    /// <summary>
    /// Null means the standard pool is used when the quest bag refills.
    /// </summary>
    List<Type> questPoolOverride;

    private List<Type> standardQuestPool = new()
    {
        typeof(DealDamageQuest),
        typeof(KillEnemiesQuest),
        typeof(LevelUpQuest)
    };

    private List<Type> night10QuestPool = new()
    {
        typeof(UseAbilitiesQuest),
        typeof(CriticallyStrikeQuest),
        typeof(CreateSoulflamesQuest)
    };
    
    /// <summary>
    /// Bag of quest types not yet drawn. Types are removed as they are picked, and the bag refills
    /// only when nothing eligible is left.
    /// </summary>
    private List<Type> unusedQuestTypes = new();
    
    /// <summary>
    /// Ultimate abilities bypass this limit in AddAbility, so the count can exceed the maximum.
    /// </summary>
    public bool CanGainMoreAbilities => CharacterSheet.AbilityList.Count < CharacterSheet.MaximumAbilityCount;
    
    protected override void Awake()
    {
        // The manager lookups need the base setup to have run first.
        base.Awake();

        levelManager = Get<LevelManager>();
        masteryManager = Get<MasteryManager>();
        resourcesManager = Get<ResourcesManager>();
        challengeManager = Get<ChallengeManager>();
        statisticsManager = Get<StatisticsManager>();
        talentManager = Get<TalentManager>();
        endlessNightmareManager = Get<EndlessNightmareManager>();

        // On PostDay, heals the player by exactly the missing amount back to full, and clears both
        // combo counts when the sheet says combos end with the night.
        levelManager.OnLevelPhaseEntered.AddListener((level_phase =>
        {
            if (level_phase == LevelPhase.PostDay)
            {
                var health_to_add = PlayerInstance.MaxHealthPoints - PlayerInstance.CurrentHealthPoints;
                if (health_to_add > 0)
                    PlayerInstance.Heal(health_to_add, false);

                if (CharacterSheet.ComboResetsOnNightEnd)
                    ClearComboCounts();
            }
        }));

        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);

        // Loaded once here; nothing in this class refreshes it during the run.
        HighestMasteryLevelUnlocked = SaveManager.GetHighestMasteryLevelUnlocked();
        
        // Must run before SetGameMode and the first quest, because both use CharacterClass.
        SetClass();
        SetGameMode();

        if (CharacterClass.HasQuests)
        {
            GenerateNewQuest(0);
        }

        // Awards one night of class experience every time a PostDay phase begins.
        levelManager.OnLevelPhaseEntered.AddListener((level_phase) =>
        {
            if (level_phase == LevelPhase.PostDay)
            {
                OnDayComplete();
            }
        });

        EstablishClassLevelAndExperienceRatioAtStartOfMode(); // Want to do this here because unit tests will mock the night
    }

    protected override void Update()
    {
        base.Update();

        // A completed quest is reported, counted and replaced in the same frame. The new quest is
        // drawn while the finished one is still in its slot, so it cannot be the same type.
        if (CurrentQuest != null && CurrentQuest.IsComplete)
        {
            OnQuestComplete?.Invoke(CurrentQuest); // The class will respond to this event to offer a reward
            QuestsComplete++;

            if (CharacterClass.HasQuests)
                GenerateNewQuest(0);
        }
        
        if (CurrentSecondQuest != null && CurrentSecondQuest.IsComplete)
        {
            OnQuestComplete?.Invoke(CurrentSecondQuest); // The class will respond to this event to offer a reward
            QuestsComplete++;

            if (CharacterClass.HasQuests)
                GenerateNewQuest(1);
        }

        // Fills slot 1 on the first frame the sheet gains HasSecondQuest, and again after any
        // frame where it is empty.
        if (CharacterClass.HasQuests && CurrentSecondQuest == null && CharacterSheet.HasSecondQuest)
            GenerateNewQuest(1);
    }
    
    void SetGameMode()
    {
        // The mode is read from the save, and the class adjusts itself before listeners hear about
        // the change.
        GameMode = SaveManager.GetPreviouslySelectedGameMode();
        
        CharacterClass.ApplyModeSpecificModifications(GameMode);
        
        GameModeIsSet = true;
        OnGameModeSet?.Invoke(GameMode);
    }

    void GenerateClans()
    {
        if (ActiveClans != null)
            return; // Classes could resert the runs, this is a failsafe
        
        ActiveClans = new List<Clan>();
        // Every concrete Clan subclass found by reflection is considered, in the order the utility
        // returns them.
        var all_opponents = TypeUtility.GetNonAbstractInheritedTypesOfType<Clan>();

        for(int i = 0; i < all_opponents.Count; i++)
        {
            var opponent_type = all_opponents[i];
            
            // Check if this type is in the allowed list (if allowed list is not empty)
            if (AllowedClans.Count > 0 && !AllowedClans.Contains(opponent_type.Name))
                continue; // Skip this type if it's not allowed
            
            var opponent = (Clan)Activator.CreateInstance(opponent_type);

            //Challenges will not grant every clan so they take total control of generated clan types
            if (AllowedClans.Count == 0 && opponent.ActiveByDefault == false)
                continue;
            
            opponent.Initialise(); // Does setup such as populated the enemy loot pool - do not move this function
            ActiveClans.Add(opponent);
        }
    }

    public void SetClanRestriction(List<string> allowed_clans) //This will remove or prevent adding clans for the loadout, good for challenges controlling storylines etc. 
    {
        AllowedClans = allowed_clans;
        
        if (ActiveClans == null)
            return; // Generation will not have occured yet and will be controlled by this value on generation

        // Walks backwards so removing an entry does not shift the ones still to be checked.
        // Matches use GetType().ToString(). An empty list here removes every active clan, while an
        // empty list during generation means the default set.
        for (int i = ActiveClans.Count - 1; i >= 0; i--)
        {
            var clan = ActiveClans[i];
            if (!AllowedClans.Contains(clan.GetType().ToString()))
                ActiveClans.Remove(clan);
        }
    }
    
    public void VisitClan(Clan clan)
    {
        OnClanVisited.Invoke(clan);
    }
    
    public void EstablishClassLevelAndExperienceRatioAtStartOfMode()
    {
        // Captures class level, unlocked challenge count and the progress ratio before any run
        // experience is added.
        ClassLevelAtStartOfRun = CharacterClass.Level;
        ChallengesUnlockedAtStartOfRun = challengeManager.GetUnlockedChallengesForClassCount(CharacterClass);
        ClassExperienceRatioAtStartOfRun = CharacterClass.ExperienceIntoLevelRatio;
    }
    
    public void SetRunInitState()
    {
        // UnityEngine.Random.Range with int bounds excludes int.MaxValue, so generated seeds run
        // from 1234 to int.MaxValue - 1.
        if (RunSeed < SMALLEST_SEED) // -1 means random seed will be used
            RunSeed = UnityEngine.Random.Range(SMALLEST_SEED, int.MaxValue);
        else
            Debug.LogWarning("Running with seed: " + RunSeed); // Not to be used in prod but helps with dev feedback processes
            
        // Seeds Unity's global generator, so every later UnityEngine.Random call (quest draws,
        // lifesteal rolls) repeats for the same seed.
        UnityEngine.Random.InitState(RunSeed);
    }
    
    /// <summary>
    /// Maps each combat stat to the value the stat display shows. Some stats are timings, where
    /// lower is better: AttackSpeed, ResourceRegeneration and HealthRegeneration.
    /// </summary>
    public float GetCombatStatValue(CombatStat stat)
    {
        switch (stat)
        {
            case CombatStat.AttackDamage:
                return CharacterSheet.AttackDamage;
            case CombatStat.AttackSpeed:
                return PlayerInstance.TimeBetweenAttacks;
            case CombatStat.CriticalStrikeRating:
                return CharacterSheet.CriticalStrikeChance;
            case CombatStat.Range:
                // Range is capped at the sheet's absolute maximum.
                return Mathf.Min(CharacterSheet.Range, CharacterSheet.AbsoluteMaximumRange);
            case CombatStat.Lifesteal:
                return CharacterSheet.GetLifestealChance;
            case CombatStat.Knockback:
                return CharacterSheet.KnockbackPower;
            case CombatStat.ParryChance:
                return CharacterSheet.ParryChance;
            case CombatStat.HelperHealth:
                // Each bonus hit counts as LIFESTEAL_VALUE points; 3 bonus hits show as 15.
                return CharacterSheet.BonusHitsOnAbilityHelpers * LIFESTEAL_VALUE;
            case CombatStat.HelperDamage:
                return CharacterSheet.AttackDamage;
            case CombatStat.ResourceRegeneration:
                return CharacterSheet.TimeBetweenResourceTicks;
            case CombatStat.CooldownReduction:
                // Shown as a reduction, so a cooldown ratio of 0.8 shows as 0.2.
                return 1 - CharacterSheet.GetCooldownRatio();
            case CombatStat.AbilityPower:
                return CharacterSheet.AbilityPowerMultiplier;
            case CombatStat.ExperienceGain:
                return GetExperienceBonusRatio();
            case CombatStat.HealthRegeneration:
                return CharacterSheet.TimeBetweenHealthRegenTicks;
            case CombatStat.Luck:
                return CharacterSheet.Luck;
            case CombatStat.ReloadTime:
                return CharacterSheet.ReloadTime;
            case CombatStat.OrbCount:
                return CharacterSheet.OrbitalCount;
            case CombatStat.OrbDamage:
                return CharacterSheet.OrbitalDamage;
            case CombatStat.ShotsPerBasicAttack:
                return PlayerInstance.ShotsPerBasicAttack;
            case CombatStat.Size:
                return CharacterSheet.GetCharacterSize();
            case CombatStat.AbilityCriticalStrikeChance:
                return CharacterSheet.AbilityCriticalStrikeChance;
            case CombatStat.Influence:
                return CharacterSheet.Influence;
        }
        
        // Any stat without a case logs an error and returns 0 rather than throwing.
        Debug.LogError("Requesting value for unsupported stat: " + stat);
        return 0;
    }

    public float GetExperienceBonusRatio()
    {
        // The two bonuses multiply rather than add. A base of 0.2 and a combo bonus of 0.5 give
        // 1.2 * 1.5 = 1.8, and the result is capped at 10000.
        return Mathf.Min(10000f, (1 + CharacterSheet.BaseExperienceBonusRatio) * (1 + GetComboMeterExperienceBonusRatio(GetCurrentComboLevel())));
    }

    // Provides the type-agnostic calculation of effects. Logic is contained in related character sheet.
    public float GetComboMeterExperienceBonusRatio(int combo_level)
    {
        // Level 0 would index the table at -1, so it returns early.
        if (combo_level == 0)
            return 0f;

        // Level n reads table entry n-1 and adds n times the sheet's per-level bonus. At level 2
        // with a 0.05 per-level bonus, this is entry 1 plus 0.1.
        return (PlayerClass.ComboLevelExperienceRatioBonuses[combo_level - 1] + (combo_level * CharacterSheet.BonusExperienceRatePerComboLevel));
    }
    
    public void SetClass()
    {
        // Class and skin come from the running challenge when there is one, otherwise from the
        // save.
        CharacterClass = PlayerClass.GetClassOfName(GetClassReference());
        CharacterSheet = CharacterClass.CharacterSheet;
        
        CharacterSkin = CharacterSkin.GetCharacterSkin(GetSkinReference());

        // A challenge's loadout replaces the class traits and the skin entirely; neither is
        // applied when a challenge is active.
        if (challengeManager.CurrentChallenge != null)
            challengeManager.CurrentChallenge.ApplyLoadoutSettings();
        else
        {
            CharacterClass.ApplyClassTraits();
            
            if(CharacterSkin != null)
                CharacterSkin.ApplySkin();
        }
            
        if (CharacterClass.HasClans)
            GenerateClans();

        // Stats are refreshed after traits, skin and clans are in place, so the player picks up
        // all of them.
        PlayerInstance.RefreshStats();

        // Snapshot later compared by RelicsUnlocked.
        runStartRelics = GetUnlockedRelics();
        OnClassSet.Invoke();
        ClassIsSet = true;
    }
    
    int GetUnlockedRelics()
    {
        var count = 0;
        // Counts only relics that report themselves unlocked among those GetRelics(false) returns.
        var all_relics = CharacterClass.GetRelics(false);

        for (int i = 0; i < all_relics.Count; i++)
        {
            if (all_relics[i].GetIsUnlocked())
                count++;
        }

        return count;
    }

    public void SetQuestPoolOverride(List<Type> quest_pool_override)
    {
        questPoolOverride = quest_pool_override;
        // Clearing the bag forces the next draw to refill from the override. Slot 0 is then
        // replaced immediately.
        unusedQuestTypes.Clear();
        GenerateNewQuest(0);
    }
    
    public void GenerateNewQuest(int quest_index) // This will refresh questProgress
    {
        // Filter out the quest types that are currently active
        Func<Type, bool> is_inactive = t => (CurrentQuest == null || t != CurrentQuest.GetType()) &&
                                            (CurrentSecondQuest == null || t != CurrentSecondQuest.GetType());

        // Refills only when every remaining type is blocked by an active slot. Any leftovers are
        // thrown away, not added to.
        if (unusedQuestTypes.Count(is_inactive) <= 0)
        {
            unusedQuestTypes = questPoolOverride == null ? standardQuestPool.ToList() : questPoolOverride.ToList();

            // From night 10 on, each refill also includes the three later-game quest types.
            if (levelManager.CurrentNight >= 10)
                unusedQuestTypes.AddRange(night10QuestPool);
        }

        var unusedQuests = unusedQuestTypes.Where(is_inactive).ToList();

        // Draws with the seeded Unity generator. With three standard types and DealDamageQuest in
        // slot 0, the refill gives three types, two are eligible, one is drawn and removed, and
        // two stay in the bag.
        var targetQuestType = unusedQuests[UnityEngine.Random.Range(0, unusedQuests.Count)];
        unusedQuestTypes.Remove(targetQuestType);

        if (quest_index == 0)
        {
            CurrentQuest = (Quest)Activator.CreateInstance(targetQuestType);
            CurrentQuest.Initialise();
        }
        else
        {
            CurrentSecondQuest = (Quest)Activator.CreateInstance(targetQuestType);
            CurrentSecondQuest.Initialise();
        }
    }

    public void GenerateAndEnterShop()
    {
        // Contents are rebuilt before the event, so shop listeners read the new stock.
        GenerateNewShop();
        OnShopEntered.Invoke();
    }
    
    public void EnterPotionCrafting()
    {
        OnPotionCraftingEntered.Invoke();
    }

    public void GenerateNewShop()
    {
        // Classes without talent shops keep TalentShopContents untouched, possibly null.
        if (!CharacterClass.HasTalentShops)
            return;

        if (TalentShopContents == null)
            TalentShopContents = new TalentShopContents();
        
        TalentShopContents.Reset();
    }

    string GetClassReference()
    {
        if (challengeManager.CurrentChallenge != null)
            return challengeManager.CurrentChallenge.ClassReference;

        return SaveManager.GetPreviouslySelectedClassType();
    }

    //Returns the next active clan in rotation
    int previousClanIndex;
    public Clan GetClan()
    {

        // Generates clans on demand if SetClass skipped them, because the class has no clans.
        if (ActiveClans == null)
            GenerateClans(); // Just in case
        
        // The index is advanced before it is read. With three clans, calls return entries 1, 2, 0,
        // 1, and so on.
        previousClanIndex++;

        // Also brings the index back into range after MessageClanRewarded shrinks the list.
        if (previousClanIndex >= ActiveClans.Count)
            previousClanIndex = 0;
            
        return ActiveClans[previousClanIndex];
    }

    public void MessageClanRewarded(Clan clan)
    {
        // A clan with every reward granted leaves the rotation before listeners are told about the
        // reward.
        if(clan.HasGrantedAllRewards)
            ActiveClans.Remove(clan);
        
        OnClanRewarded.Invoke(clan);
    }

    string GetSkinReference()
    {
        if (challengeManager.CurrentChallenge != null)
            return challengeManager.CurrentChallenge.SkinReference;

        return SaveManager.GetPreviouslySelectedSkinType();
    }
    
    public void ApplyPlayerDamageTaken(bool self_inflicted)
    {
        // Raised for every hit, self-inflicted or not.
        OnPlayerDamageTaken. Invoke();
        
        if (!self_inflicted)
            OnPlayerDamageTakenNonSelfInflicted.Invoke();

        // The two checks read the same flag. A non-self hit either reduces the combo, or, when the
        // flag is false, is blocked and re-arms the flag. A block therefore absorbs exactly one
        // hit.
        if (!self_inflicted && CharacterSheet.NextHitResetsCombo)
        {
            ReduceComboLevel();
        }

        if (!self_inflicted && !CharacterSheet.NextHitResetsCombo)
        {
            OnComboMeterResetBlocked.Invoke();
            CharacterSheet.NextHitResetsCombo = true;
        }
    }

    private void ReduceComboLevel()
    {
        var old_combo_level = GetCurrentComboLevel();

        // Levels 0 and 1 have nothing two levels below them, so both counts are cleared.
        if (old_combo_level - 2 < 0) // This means they are reset as the player was below level 2
        {
            ClearComboCounts();
        }
        else
        {
            // Drops two combo levels by setting the kill count to the lower boundary of that
            // level; level 4 falls to the start of level 2. The sacrifice count is left as it is.
            CharacterSheet.CurrentKillComboCount = CharacterClass.GetComboLevelBoundaryForComboLevel(old_combo_level - 2);
            OnComboMeterResetOrReduced?.Invoke();
        }
    }

    public void ClearComboCounts()
    {
        CharacterSheet.CurrentKillComboCount = 0;
        CharacterSheet.CurrentSacrificeComboCount = 0;
        OnComboMeterResetOrReduced?.Invoke();
    }

    public void OnDayComplete()
    {
        AddExperienceForNightsComplete(1);
    }

    public void AddExperienceForNightsComplete(int days)
    {
        // Real mastery normally applies; a running challenge uses the projected level of 5
        // instead.
        var add_mastery_exp = MasteryLevel;
        
        if (challengeManager.ChallengeIsInProgress)
            add_mastery_exp = CHALLENGE_PROJECTED_MASTERY_LEVEL;
        
        // At mastery 2: 3 + 5 * 2 = 13 per night; in a challenge: 3 + 25 = 28.
        var experience_per_day = BASE_CLASS_EXPERIENCE_GAINED_PER_DAY + (PER_DAY_PER_MASTERY_BONUS_EXPERIENCE * add_mastery_exp);
        
        // Wave mode adds the per-wave relic bonus to every night.
        if(GameMode ==GameMode.Waves)
            experience_per_day += TotalRelicExperiencePerWave;
        
        var total_experience = (days * experience_per_day);
        
        CharacterClass.ClassData.AddExperience(total_experience);
        // Trait discovery is checked after the experience lands, so newly reached class levels are
        // picked up.
        CharacterClass.EnsureTraitDiscovery();
    }

    public int BaseClassExperienceEarnt
    {
        get
        {
            // Summary figure for the results screen. It is computed from nights survived, not from
            // what AddExperienceForNightsComplete actually granted.
            var nights_survived = levelManager.NightsSurvived;
                
            if (GameMode == GameMode.Standard)
            {
                // With endless enabled the count is nights minus 20, so 27 nights count as 7;
                // otherwise it is capped, so 25 nights count as 20.
                if (levelManager.EndlessModeEnabled) // Nights completed afterwards are not included
                    nights_survived -= 20;
                else
                    nights_survived = Mathf.Min(nights_survived, 20); // Only count the first 20 nights
            }
            
            // Waves pay 6 per night with no cap. Standard pays 3 per adjusted night, so 25 nights
            // without endless give 60.
            if (GameMode == GameMode.Waves)
                return BASE_CLASS_EXPERIENCE_GAINED_PER_WAVE * nights_survived;

            return BASE_CLASS_EXPERIENCE_GAINED_PER_DAY * nights_survived;
        }
    }

    // Mastery experience + Classic Mode Bonus
    public int MasteryBonusClassExperienceEarnt
    {
        get
        {
            var nights_survived = levelManager.NightsSurvived;
            
            // Same endless adjustment as BaseClassExperienceEarnt, but applied in every game mode.
            if (levelManager.EndlessModeEnabled) // Nights completed afterwards are not included
                nights_survived -= 20;
            else
                nights_survived = Mathf.Min(nights_survived, 20); // Only count the first 20 nights

            // Mastery 3 over 20 counted nights gives 3 * 20 * 5 = 300.
            return MasteryLevel
                   * nights_survived
                   * PER_DAY_PER_MASTERY_BONUS_EXPERIENCE;
        } 
    }

    /// <summary>
    /// Uses the raw night count, with none of the endless or 20-night adjustments.
    /// </summary>
    public int RelicBonusClassExperienceEarnt => TotalRelicExperiencePerWave * levelManager.NightsSurvived;

    public int TotalRelicExperiencePerWave
    {
        get
        {
            // Sums a fixed value for each enabled relic by rarity; one rare and one epic give 6 +
            // 15 = 21. Rarities without a case add nothing.
            var total = 0;

            for (int i = 0; i < masteryManager.RelicsEnabledForRun.Count; i++)
            {
                var relic = masteryManager.RelicsEnabledForRun[i];
                
                switch (relic.Rarity)
                {
                    case TalentRarity.Common:
                        total += COMMON_RELIC_EXPERIENCE_PER_WAVE;
                        break;
                    
                    case TalentRarity.Rare:
                        total += RARE_RELIC_EXPERIENCE_PER_WAVE;
                        break;
                    
                    case TalentRarity.Epic:
                        total += EPIC_RELIC_EXPERIENCE_PER_WAVE;
                        break;
                    
                    case TalentRarity.Legendary:
                        total += LEGENDARY_RELIC_EXPERIENCE_PER_WAVE;
                        break;
                    
                    case TalentRarity.Mythic:
                        total += MYTHIC_RELIC_EXPERIENCE_PER_WAVE;
                        break;
                }
            }

            return total;
        }
    }

    public int ChallengeBonusClassExperienceEarnt
    {
        get
        {
            // Nights are capped at 20 and the result never drops below 100. 3 nights give 5 * 3 *
            // 5 = 75, raised to 100; 20 nights give 500.
            return Mathf.Max(MINIMUM_CHALLENGE_BONUS_EXPERIENCE, PER_DAY_PER_MASTERY_BONUS_EXPERIENCE * Mathf.Min(levelManager.NightsSurvived, 20) * CHALLENGE_PROJECTED_MASTERY_LEVEL);
        }
    }

    /// <summary>
    /// At 5 per unit of elapsed time, 60 gives 300.
    /// </summary>
    public int EndlessNightmareClassExperienceEarnt => ENDLESS_NIGHTMARE_EXPERIENCE_PER_SECOND * endlessNightmareManager.TimeElapsed;
    
    public void CompleteRun()
    {
        // Completion results are filled in before OnRunComplete fires, so listeners can read the
        // unlock fields. RunMarkedComplete is only set after all listeners have run.
        ExecuteRunCompletion();
        OnRunComplete.Invoke();
        RunMarkedComplete = true;
    }

    void ExecuteRunCompletion()
    {
        // Challenge runs only record whether the challenge reward unlocks; no mastery progress or
        // class unlock is saved.
        if (challengeManager.ChallengeIsInProgress)
        {
            if (masteryManager.ChallengeRewardWillUnlock())
                ChallengeRewardUnlocked = true;

            return;
        }
        
        // Record the mastery level beaten in the save
        CharacterClass.ClassData.SetMasteryBeaten(MasteryLevel);
        
        if (masteryManager.VictoryCanUnlockNewMasteryLevel())
            MasteryLevelUnlocked = NextMasteryLevel;

        if (masteryManager.LowHitVictoryCanUnlockBonusMasteryLevel() && ShouldUnlockBonusMasteryLevel)
            BonusMasteryLevelUnlocked = NextBonusUnlockMasteryLevel;

        
        // Each class below is checked in turn. If more than one qualifies, the last match
        // overwrites the others.
        var highest_mastery_complete = SaveManager.GetHighestMasteryLevelComplete();

        var wizard_class = new WizardClass();

        if (wizard_class.CompletionWillUnlockClass(highest_mastery_complete, MasteryLevel))
            UnlockedPlayerClass = wizard_class;

        var warrior_class = new WarriorClass();

        if (warrior_class.CompletionWillUnlockClass(highest_mastery_complete, MasteryLevel))
            UnlockedPlayerClass = warrior_class;
        
        var summoner_class = new SummonerClass();

        if (summoner_class.CompletionWillUnlockClass(highest_mastery_complete, MasteryLevel))
            UnlockedPlayerClass = summoner_class;
        
        var bandit_class = new BanditClass();

        if (bandit_class.CompletionWillUnlockClass(highest_mastery_complete, MasteryLevel))
            UnlockedPlayerClass = bandit_class;
        
        var alchemist_class = new AlchemistClass();

        if (alchemist_class.CompletionWillUnlockClass(highest_mastery_complete, MasteryLevel))
            UnlockedPlayerClass = alchemist_class;
    }

    /// <summary>
    /// Returns true only when the player really dies. Both false paths end or continue the run
    /// without OnPlayerDied firing.
    /// </summary>
    public bool KillPlayer(bool ignore_lives = false) // Have to ignore lives if you are already overdosed
    {
        // On this challenge, a death counts as finishing the run: the killer's look is recorded,
        // the run completes, and the remaining enemies are cleared.
        if (!ignore_lives && CharacterSheet.IsDetnelatChallenge)
        {
            SetKillingEnemy(PlayerInstance.MostRecentHittingEnemy);
            CompleteRun();
            levelManager.KillAllEnemies();
            return false;
        }
        
        if(!ignore_lives && CharacterSheet.ExtraLives > 0)
        {
            AddExtraLives(-1);
            // Integer division: a maximum of 45 heals 22.
            PlayerInstance.Heal(CharacterSheet.MaxHealthPoints / 2, false);
            
            OnPlayerRessurected.Invoke();
            return false;
        }
        
        // Endless nightmare experience and survival time are saved before the death event fires.
        if (endlessNightmareManager.InProgress)
        {
            CharacterClass.ClassData.AddExperience(EndlessNightmareClassExperienceEarnt);
            CharacterClass.ClassData.SetEndlessNightmareSurvived(endlessNightmareManager.TimeElapsed);
            CharacterClass.EnsureTraitDiscovery();
        }
        
        OnPlayerDied.Invoke();
        return true;
    }

    public void OnEnemyKilled(Unit unit)
    {
        // Kills by non-enemy units do not count toward kills, combo or lifesteal.
        var enemy_unit = unit as EnemyUnit;
        
        if (enemy_unit == null)
            return;
        
        Kills++;

        // An override of 0 adds nothing to the combo, and a negative override means the default of
        // one. Each increment can raise its own level-increased event.
        if (enemy_unit.ComboValueOverride >= 0)
        {
            for (int i = 0; i < enemy_unit.ComboValueOverride; i++)
            {
                IncrementComboCount();
            }
        }
        else
        {
            IncrementComboCount();
        }

        if (enemy_unit.CanBeLifestolen) // Skellies and other helpers are ignored
        {
            // Need to add the source lifesteal in if applicable, otherwise the source won't matter
            var total_lifesteal_chance = CharacterSheet.GetLifestealChance;
            
            if (unit.DeathSource != null)
            {
                // The killing attack's bonus stacks additively. A chance of 0.1 plus 0.05 gives
                // 0.15, so a roll of 0.12 heals 5.
                total_lifesteal_chance += unit.DeathSource.BonusLifestealChance;
            }
            
            var lifesteal_roll = UnityEngine.Random.value;
                    
            if (lifesteal_roll < total_lifesteal_chance)
            {
                OnPlayerLifestealed.Invoke(unit.DeathSource, unit);
                PlayerInstance.Heal(LIFESTEAL_VALUE, false);
            }
        }
    }

    public void IncrementComboCount()
    {
        // Only the kill combo count grows here. The event fires only when the increment crosses
        // into a new combo level.
        var old_combo_level = GetCurrentComboLevel();

        CharacterSheet.CurrentKillComboCount++;

        //Then we determine if it still equals the old one and send the logic for if it is a new combo level or not 
        var new_combo_level = GetCurrentComboLevel();

        if (new_combo_level > old_combo_level)
            OnComboLevelIncreased.Invoke(new_combo_level);
    }

    public void GainExperienceValue(float value)
    {
        // Scales by 1000 and 1.75 and rounds to whole points; a value of 2 becomes 3500.
        GainExperience(Mathf.RoundToInt(value * GLOBAL_EXPERIENCE_MULTIPLIER * GLOBAL_EXPERIENCE_GAIN_MULTIPLIER));
    }

    public void GainExperience(long experience_value, bool invoke_level_up = true)
    {
        // Negative amounts are ignored; zero passes through with no effect.
        if(experience_value < 0)
            return;

        var old_level = Level;

        if (old_level >= MAX_LEVEL)
            return;
        
        // The amount added is capped so ExperiencePoints never passes this literal ceiling.
        var remaining_exp = 4611686018427387903 - CharacterSheet.ExperiencePoints;
        CharacterSheet.ExperiencePoints += (long)Mathf.Min(remaining_exp, experience_value); //Failsafe 

        // Fires once even if several levels are gained at once. Callers can pass false to level up
        // silently.
        if (Level > old_level && invoke_level_up)
            OnPlayerLevelUp?.Invoke();
    }

    public void AddExtraLives(int count)
    {
        // Negative counts remove lives, with a floor of 0.
        CharacterSheet.ExtraLives = Mathf.Max(0, CharacterSheet.ExtraLives + count);
    }
    
    public void AddTalentForFree(Talent talent)
    {
        // AddTalent charges the cost and this line refunds it, so TalentPointsSpent ends
        // unchanged.
        AddTalent(talent);
        TalentPointsSpent -= talent.Cost;
    }
    
    public void AddTalent(Talent talent)
    {
        if (!CharacterSheet.PurchasedTalents.Contains(talent))
        {
            // The cost is charged before the sheet and listeners see the talent. A duplicate only
            // logs an error and changes nothing.
            TalentPointsSpent += talent.Cost;
            CharacterSheet.AddTalent(talent);
            talentManager.OnTalentLearnt.Invoke(talent);
        }
        else 
            Debug.LogError("Trying to add a talent that is already purchased");
    }

    public void RemoveTalent(Talent talent)
    {
        if (CharacterSheet.PurchasedTalents.Contains(talent))
        {
            // TalentPointsSpent is not reduced when a talent is removed.
            CharacterSheet.RemoveTalent(talent);
        }
        else 
            Debug.LogError("Trying to remove a talent that is already purchased");
    }

    public void AddAbility(Ability ability, Talent from_talent = null)
    {
        // A duplicate of a single-copy ability is never added. If the sheet grants charges to
        // duplicates, the existing copy gets a permanent charge increase plus charges right away,
        // and the event carries the discarded new instance.
        if (!ability.CanHaveMultipleCopies && CharacterSheet.AbilityList.Exists(a => a.GetType() == ability.GetType()))
        {
            if (CharacterSheet.ChargesToAddToDuplicateAbilities > 0)
            {
                var ability_of_type = CharacterSheet.AbilityList.FirstOrDefault(a => a.GetType() == ability.GetType());
                ability_of_type.AbilitySpecificChargesAddition += CharacterSheet.ChargesToAddToDuplicateAbilities;
                ability_of_type.GainCharges(CharacterSheet.ChargesToAddToDuplicateAbilities);
                OnDuplicateAbilityGained.Invoke(ability);
            }

            return;
        }

        // Ultimate abilities are added even when every slot is full.
        if (CharacterSheet.AbilityList.Count >= CharacterSheet.MaximumAbilityCount && !ability.IsUltimateAbility)
            return;
        
        CharacterSheet.AddAbility(ability);
        ability.Add();

        // The talent-specific event fires before the general OnAbilityGained.
        if (from_talent != null)
            OnAbilityGainedFromTalent.Invoke(ability, from_talent);
        
        OnAbilityGained.Invoke(ability);
    }

    public void RemoveAbility(Ability ability) // Purely for storing data
    {
        // Only the sheet's list changes; no event fires and the ability is not told it was
        // removed.
        CharacterSheet.RemoveAbility(ability);
    }

    public bool HasTalentPointsForTalent(Talent talent) => TalentPointsRemaining >= talent.Cost;
    
    public void AddMaxHealth(int value, bool increase_current = true) // Adds health in multiples of 5
    {
        // Rounded down to a multiple of 5, so 7 adds 5 and 4 adds nothing. The maximum is capped
        // at 160.
        value = RoundToNearestResourceIncrement(value);
        var old_max = CharacterSheet.MaxHealthPoints;
        CharacterSheet.MaxHealthPoints = Mathf.Min(CharacterSheet.MaxHealthPoints + value, TOTAL_MAX_HEALTH_POINTS);

        // Current health rises only when the maximum actually changed, so nothing is added when it
        // was already 160.
        if (increase_current && old_max != CharacterSheet.MaxHealthPoints)
        {
            PlayerInstance.CurrentHealthPoints += value;
        }
        
        OnMaxHealthAdded.Invoke();
    }

    public void RemoveMaxHealth(int value) // Removes health in multiples of 5
    {
        value = RoundToNearestResourceIncrement(value);
        // The maximum never drops below 5, and current health is clamped to the new maximum.
        CharacterSheet.MaxHealthPoints = Mathf.Max(CharacterSheet.MaxHealthPoints - value, MINIMUM_MAX_HEALTH);
        
        PlayerInstance.CurrentHealthPoints = Mathf.Clamp(PlayerInstance.CurrentHealthPoints, 0, CharacterSheet.MaxHealthPoints);
        
        OnMaxHealthRemoved.Invoke();
    }
    
    public void AddMaxResource(int value, bool increase_current = true) // Adds resource in multiples of 5
    {
        // Before the resource exists, the raw, unrounded value goes into the starting maximum.
        if (PlayerInstance.Resource == null)
        {
            CharacterSheet.InitialMaxResourcePoints += value;
        }
        else
        {
            value = RoundToNearestResourceIncrement(value);
            PlayerInstance.Resource.ChangeMaximumResource(value, increase_current);
        }
    }
    
    public void RemoveMaxResource(int value, bool reduce_current = true) // Removes resource in multiples of 5
    {
        if (PlayerInstance.Resource == null)
        {
            // Same split as AddMaxResource: the raw value before the resource exists, the rounded
            // value afterwards.
            CharacterSheet.InitialMaxResourcePoints -= value;
        }
        else
        {
            value = RoundToNearestResourceIncrement(value);
            PlayerInstance.Resource.ChangeMaximumResource(-value, reduce_current);
        }
    }

    /// <summary>
    /// Floors toward negative infinity rather than rounding to nearest: 12 gives 10, and -7 gives
    /// -10.
    /// </summary>
    public int RoundToNearestResourceIncrement(int value) => Mathf.FloorToInt(value / 5f) * 5;

    public void SetKillingEnemy(EnemyUnit enemy) // Used in endgame back gorund and class description
    {
        if (enemy == null)
            return;
        
        var all_enemy_prefabs = levelManager.AllEnemyPrefabs;
        // Uses the sprite from the prefab whose type matches the killer, but the color from the
        // live enemy's elite traits.
        var sprite_renderer = all_enemy_prefabs.FirstOrDefault(e => e.GetType() == enemy.GetType()).GetComponent<SpriteRenderer>();
        KillingEnemySprite = sprite_renderer.sprite;
        KillingEnemyColor = enemy.GetEliteTraitColor();
    }
}
