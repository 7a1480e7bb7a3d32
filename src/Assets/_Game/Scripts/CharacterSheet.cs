/*
 * Holds one character's combat, talent, shop and relic stats as a serializable set of fields that
 * other game code reads and changes. Several stats sit behind properties that either clamp the
 * stored raw value when it is read, or raise a UnityEvent when a new value is assigned so
 * listeners can refresh. Helper methods derive values from these fields, such as range, orbital
 * delay, shop costs and whether an attack critically hits. Other helpers apply bounded changes to
 * shots, damage, orbitals and orbital speed. The sheet also keeps the character's abilities in
 * fixed slots plus a list, and records purchased talents with a count per talent ID, equipping
 * each one as it is added.
 */
using DG.Tweening;
using InControl;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Febucci.UI;
using System.Linq;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Unity serializes the public fields and those marked SerializeField; private fields without the
/// attribute, such as baseExperienceBonusRatio and abilityPowerMultiplier, are not serialized.
/// </summary>
[Serializable]
public class CharacterSheet
{
    // ------------ BASIC ATTACK ------------

    // amonut of attack damage êfor this character
    public int AttackDamage;

    public const int ABSOLUTE_MAXIMUM_SHOTS_PER_BASIC_ATTACK = 10;

    /// <summary>
    /// Backing field of CriticalStrikeChance; values set here, for example by serialization, do not
    /// raise OnCriticalStrikeChanceUpdated.
    /// </summary>
    [SerializeField]
    float criticalStrikeChance;
    public float AbilityCriticalStrikeChance;

    /// <summary>
    /// Stored uncapped; the BaseExperienceBonusRatio getter caps it at
    /// ABSOLUTE_MAXIMUM_BASE_EXPERIENCE_RATIO.
    /// </summary>
    float baseExperienceBonusRatio;

    public const float ABSOLUTE_MAXIMUM_BASE_EXPERIENCE_RATIO = 10000;

    public float FirstSlotCooldownRatio;
    public float RawParryChance;
    public bool ParryIsGuarenteed = false;
    public float RandomAttackDirectionChance = 0;

    // The total number of lives this character has at the start of each night
    public int ExtraLives;

    // Hits all locations side to side
    public bool HasTwinStrikes = false;

    // Makes attack pierce targets for an additional target for every 
    public int AttackPiercing = 0;

    public bool HasThirdHit = false;

    public bool HasShadowStrike = false;

    public bool IsInvincible = false;
    public bool IsBlinded = false;



    public bool AmmoDisabled = false; 



    // --------------- COMBO ---------------

    public int AbilityCostIncrease = 0;
    /// <summary>
    /// Read through GetComboCount, which maps each ComboType to one of these counters.
    /// </summary>
    public int CurrentKillComboCount = 0;
    public int CurrentSacrificeComboCount = 0;



    // --------------- TALENTS ---------------

    // Number of talent points needed to get new non common talent
    public int NonCommonTalentCostIncrease = 0;
    public int CommonTalentCostIncrease = 0;
    public int RareTalentCostIncrease = 0;

    public bool HasAbilityUpgradeA = false;
    public bool HasAbilityUpgradeB = false;

    public bool CanShowNonAffordableTalents;
    public float DamageTakenEachDayRatio = 0;
    public int MimimumCurrentResourceValue = 0;

    // Will make the next legendary accessible on a lower tree
    public bool NextLegendaryIsLowOnTree = false;

    // ---------------- GENERAL ----------------

    public bool HasCompanion = false;



    // ---------------- Archer ----------------

    [Header("Archer")]
    public bool HasDeadlyFocus = false;
    public bool HasPerfectAim = false;
    public bool MissilesApplyBurning = false;

    public int BonusAbilityCharges = 0;



    // Number of seconds reduced from each of your ability cooldowns
    public int FlatCooldownReduction = 0;


    public bool HasTyphoon = false;

    // Number of bounty requirement reduced from all bounties;
    public int BountyRequirementReduction = 0;
    public float OrbitalAttackDelayFactor;


    public float QuiverProcChanceIncrease = 0;


    // Traps


    public int AdditionalTrapCharges = 0;



    // Summon
    public bool HasMysteryEgg = false;
    public bool ForceOrbitalArrows = false;


    // ---------------- WIZARD ----------------

    public int BonusTrapDamage = 0;

    public bool IsAstute = false;
    public bool IsAdept = false;


    public bool HasDiscoInferno = false;
    public bool HasElementalist = false;
    public bool ElementalsProcAllElements = false;

    // Counts
    public int OrbitalCount = 0;
    public bool OrbsAreCubes = false;

    // Abilities
    public int AbilityEliteDamageBonus = 0;
    public int AdditionalBurningDamage = 0;

    public int ElementalSpriteAdditionalHits = 0;

    // Frostbite
    public float BonusCritChanceWhenFrostbitten = 0;
    public float BonusFrostbiteSlow = 0;

    // Shocked
    public float ShockedDurationIncrease = 0;

    // Wounded
    public float WoundedDurationIncrease = 0;

    public float OrbCriticalStrikeChance;


    private const float ABSOLUTE_MAXIMUM_ABILITY_POWER_MULTIPLIER = 10000;

    // --------------- WARRIOR ---------------

    public bool HasStoneSkin = false;

    // Basic Attack
    public bool IsBlademaster = false;
    public bool IsBeserker = false;

    // Talents
    public int BasicAttackEliteDamageBonus = 0;
    public int ComboLevelRequirementReduction = 0;

    const float MINIMUM_TIME_BETWEEN_HEALTH_REGEN_TICKS = 1;

    // Throwing Weapon
    public float BonusExperienceRatePerComboLevel = 0;
    public float BonusThrowingWeaponAttackDamageRatio = 0;
    public float BonusThrowingWeaponSpeed = 0;

    // ----------------- Unleash ----------------

    public float UnleashedAbilityBonusTimePerRageCost;

    // --------------- Overleveled ---------------

    public bool HasAllPlanned = false;

    // --------------- SUMMONER ---------------

    [Header("Summoner")]
    public bool HasHemomancy = false;

    public bool DecayCriticallyStrikes = false;

    public int BonusHitsOnAbilityHelpers = 0;
    public float BonusHitsOnAbilityHelpersRatio = 0;
    public int BonusDamageOnAbilityHelpers = 0;
    public int BonusHitsOnBasicHelpers = 0;
    public float BonusHitsOnBasicHelpersRatio = 0;
    public bool HasTwoByTwo = false;

    public bool BasicAttacksRequireResource = false;
    public int BonusHelpersFromAbilities = 0;
    public float SacrificeTalentProcChanceIncrease = 0;

    // Talents
    public bool HasTheAltar = false;
    public int SacrificeTalentsProccedWithTheAltar = 0;
    public int BonusBlobDamage = 0;
    public float BonusBlobSpeed = 0;

    public float RawLifestealChance = 0;
    public bool HasCalcium = false;
    public int DecayBonusDamage = 0;
    public bool HasBeyondTheGrave = false;
    public bool HasPestilence = false;



    // --------------- Gambler ---------------

    public int FreeTalents = 0;


    // --------------- Witch Doctor ---------------

    public float ConfusedIncreasedDuration = 0;
    public float ConfusedSlowAmount = 0;


    // --------------- Merchant ---------------

    // Luck is a character wide value that affects some randomlly determined values
    // See derived classes for specifics
    public float RawLuck;

    // Increases the probability of a talent of a higher rarity to spawn at the tree
    public float RoundTalentsBonusProcChance;

    // --------------- Marksman ---------------

    public int FreeRerollsPerShop = 0;

    const int ABSOLUTE_MAXIMUM_COST = 999999999;
    public bool CanCastAbilitiesOnCooldown = false;
    public bool HasInsiderTrading = false;
    public bool AllShotsDuplicated = false;

    public bool ShopRerollDisabled = false;



    // --------------- RUNES ---------------

    public const float BASE_RARE_SHOP_PROBABILITY = 0.15f;
    public const float BASE_ABILITY_SHOP_PROBABILITY = 0.02f;
    public const float BASE_EPIC_SHOP_PROBABILITY = 0.02f;
    public float ShopLegendaryProbability;

    // --------------- EXPLOSION ---------------

    public int ShotsFired = 0;
    public int CriticalHits = 0;

    public bool HasWraithflare = false;


    // --------------- Sharpshooter ---------------

    public bool HasFirstStrike = false;


    // --------------- Alchemist ---------------

    // ALCHEMY TALENTS

    public bool HasGreenFingers = false;

    public float SkipChargeSpendChance = 0;

    public bool HasLinguist = false;


    // --------------- Elementalist ---------------

    public bool HasEbbAndFlow = false;

    public bool HasThistleWhistle = false;

    public bool HasNuclearOption= false;

    public bool RepetativeHasProcced = false;



    // --------------- Rune ---------------

    public float BonusRuneDamageRatio = 0;

    public float RuneProtectionChance = 0;

    public float CollectorProcChanceIncrease = 0;

    public bool HasTranslation = false;

    public bool HasAce = false;

    // --------------- Ninja ---------------

    [Header("Ninja")]
    public float Influence = 0;

    public const float BASE_SOULFLAME_DURATION = 3;

    public bool HasCrescentLeap = false;
    public bool HasBlueFlame = false;
    public bool HasHonor = false;
    public bool HasUnion = false;
    public bool HasEdgeOfInfinity = false;
    public bool HasThirdEye = false;

    public float SoulflameCritChance = 0;
    public float PoisonedCritChance = 0;

    public int BonusSoulflames = 0;

    public bool HasLuminosity = false;

    // Number of prisms each lane can recieve
    public bool HasSecondQuest = false;
    public const int MAXIMUM_PRISMS_PER_LANE = 7;

    // --------------- Challenges ---------------

    // Done
    [Header("Challenges")]
    public bool AdditionalEnemyTypesAtNight10And15 = false;
    public bool AddAllEnemyTypesAtNight5And10And15 = false;

    public bool IsDetnelatChallenge = false;

    public bool IsBlackMarketChallenge = false;

    public bool IsUsingPotionDeck = false;

    // --------------- RELIC ---------------

    // Done
    public bool HasTallTale = false;

    // Done
    public int AdditionalMineCartHits = 0;

    /// <summary>
    /// Modulo divisors for IsThirdHit and IsSecondHit, applied to ShotsFired.
    /// </summary>
    public const int SHOTS_FOR_THIRD_HIT = 3;
    public const int SHOTS_FOR_SECOND_HIT = 2;
    public const int MINIMUM_DAMAGE = 1;

    public const int MAXIMUM_GRAVESTONES_PER_LANE = 10;
    public const int MAXIMUM_RUNES_PER_LANE = 10;
    public const int ABSOLUTE_MAXIMUM_LANCES = 60;

    public float SuperLifestealUpBonusLifesteal = 0;
    public bool AbilityTalentsAreFree = false;
    public int ChargesToAddToDuplicateAbilities = 0;
    public float ExamQuestionProcChanceIncrease = 0;
    public int AdditionalResearchPaperLevelUps = 0;
    public int AdditionalPeerReviewLevelUps = 0;
    public int GoldPerTick = 0;
    public int LevelUpsPerTick = 0;
    public bool GoldCanTickOnTalentTree = false;
    [Header("Relics")]

    public bool PortalsCanAppearLower = false;
    public bool TurnRedOnFullRage = false;
    public bool BasicAttacksAreGhostPuppies = false;

    public bool CoinsAreBankNotes = false;

    public bool HasArmsCache = false;
    public bool BasicAttacksAreRandomColours = false;
    public bool ForageAndAlchemyAreFree = false;

    public bool BasicAttacksAreFlowers = false;

    public bool PierceStatusEffects = false;

    public Attack CurrentAmmo;

    public Attack CurrentOrbital;


    // --------------- NEW ---------------
    public Type ResourceType = null;
    public long ExperiencePoints = 0;

    public List<Talent> PurchasedTalents = new List<Talent>();
    public List<Talent> PurchasedTalentsThisTree = new List<Talent>();

    /// <summary>
    /// Counts how many times each TalentID was added through AddTalent.
    /// </summary>
    public Dictionary<string, int> TalentCountByTalentID = new Dictionary<string, int>();
    /// <summary>
    /// Holds at most one talent per concrete type: the first added talent of that type that has an
    /// enhancement.
    /// </summary>
    public List<Talent> EnhancingPurchasedTalents = new List<Talent>();

    public List<Talent> AddedTraits = new List<Talent>();

    public const float MAXIMUM_TALENT_VIEW_DISTANCE = 1;
    public float TalentViewDistanceBonusRatio = 0;

    /// <summary>
    /// Fixed slots indexed by slot number, where slot and order index are the same; AbilityList
    /// keeps every added ability in order, including any added when all five slots were full.
    /// </summary>
    public Ability[] Abilities = new Ability[5];
    public List<Ability> AbilityList = new List<Ability>();

    /// <summary>
    /// Builds a new instance on each call through the type's parameterless constructor, so callers
    /// never share one; a type that doesn't derive from Resource fails the cast.
    /// </summary>
    public Resource GetResource()
    {
        if (ResourceType == null)
        {
            return null;
        }

        return (Resource)Activator.CreateInstance(ResourceType);
    }

    int maxHealthPoints = 30;
    public UnityEvent OnMaxHealthPointsUpdated = new UnityEvent();
    /// <summary>
    /// The setter raises OnMaxHealthPointsUpdated only when the value really changes.
    /// </summary>
    public int MaxHealthPoints
    {
        get
        {
            return maxHealthPoints;
        }
        set
        {
            if (maxHealthPoints == value)
            {
                return;
            }

            maxHealthPoints = value;
            OnMaxHealthPointsUpdated.Invoke();
        }
    }

    public int InitialMaxResourcePoints = 30;
    public int InitialResourcePointsOverride = -1;

    public float ProjectileOffset = 1;
    public float ProjectileSeperationRatio = 1;
    public float TimeBetweenAttacks = 1;
    public float BaseRange = 4;
    public float ProjectileSpeed = 6;
    public float BulletSize = 0.5f;
    public float MaxBulletSize = 3f;

    public float BasicAttackVolumeMultiplier = 1;

    public float MinimumCharacterSize = 1;

    /// <summary>
    /// Range scales with the clamped size; for example, BaseRange 4 with size 1.5 gives 6.
    /// </summary>
    public float Range => BaseRange * GetCharacterSize();
    public float BonusCharacterSize => GetCharacterSize() - 1;


    const float BASE_CHARACTER_SIZE = 1;
    public const float MAXIMUM_CHARACTER_SIZE = 5f;

    /// <summary>
    /// The raw CharacterSize is kept as set, and the clamp is applied only here; for example, a raw
    /// 7 reads as 5, and a raw 0.5 reads as MinimumCharacterSize.
    /// </summary>
    public float GetCharacterSize()
    {
        return Mathf.Clamp(CharacterSize, MinimumCharacterSize, MAXIMUM_CHARACTER_SIZE);
    }

    public UnityEvent OnCharacterSizeUpdated = new UnityEvent();
    [SerializeField]
    float rawCharacterSize = BASE_CHARACTER_SIZE;
    /// <summary>
    /// Unlike the other notifying setters, this one raises its event even when the value is
    /// unchanged.
    /// </summary>
    public float CharacterSize
    {
        get
        {
            return rawCharacterSize;
        }
        set
        {
            rawCharacterSize = value;
            OnCharacterSizeUpdated.Invoke();
        }
    }

    public int ShotsPerBasicAttack = 1;
    public int AbsoluteMinimumShotsPerBasicAttack = 1;

    public bool OrbitalsRequireRecalibration = true;

    /// <summary>
    /// The doubling applies to negative changes too. Example: 1 shot, shots = -1 with
    /// AllShotsDuplicated, gives -2, then 1 - 2 = -1, which is raised to
    /// AbsoluteMinimumShotsPerBasicAttack (1).
    /// </summary>
    public void AddShotsPerBasicAttack(int shots)
    {
        if (AllShotsDuplicated)
        {
            shots *= 2;
        }

        ShotsPerBasicAttack = Mathf.Max(ShotsPerBasicAttack + shots, AbsoluteMinimumShotsPerBasicAttack);
    }

    public UnityEvent OnCriticalStrikeChanceUpdated = new UnityEvent();
    /// <summary>
    /// Same pattern as MaxHealthPoints: the event fires only on a real change of the serialized
    /// backing field.
    /// </summary>
    public float CriticalStrikeChance
    {
        get
        {
            return criticalStrikeChance;
        }
        set
        {
            if (criticalStrikeChance == value)
            {
                return;
            }

            criticalStrikeChance = value;
            OnCriticalStrikeChanceUpdated.Invoke();
        }
    }

    public float KnockbackPower = 0.1f;

    public UnityEvent OnBaseExperienceBonusRatioUpdated = new UnityEvent();

    /// <summary>
    /// The getter caps the value while the setter stores and compares the raw value; for example,
    /// raising it from 12000 to 15000 fires the event, yet reads stay at 10000.
    /// </summary>
    public float BaseExperienceBonusRatio
    {
        get
        {
            return Mathf.Min(ABSOLUTE_MAXIMUM_BASE_EXPERIENCE_RATIO, baseExperienceBonusRatio);
        }
        set
        {
            if (baseExperienceBonusRatio == value)
            {
                return;
            }

            baseExperienceBonusRatio = value;
            OnBaseExperienceBonusRatioUpdated.Invoke();
        }
    }

    public float AbsoluteMinimumCooldownRatio = 0.1f;
    public float AbilityCooldownRatio = 1;

    /// <summary>
    /// The floor keeps cooldowns from vanishing; for example, a ratio of 0.05 is used as 0.1.
    /// </summary>
    public float GetCooldownRatio()
    {
        return Mathf.Max(AbilityCooldownRatio, AbsoluteMinimumCooldownRatio);
    }

    public float MinimumTimeBetweenResourceTicks = 1;
    public float rawTimeBetweenResourceTicks = 10;
    /// <summary>
    /// A negative raw value is returned unchanged, without the floor; 0 through any positive value
    /// is raised to at least MinimumTimeBetweenResourceTicks, so 0.5 reads as 1 and 10 stays 10.
    /// </summary>
    public float TimeBetweenResourceTicks
    {
        get
        {
            if (rawTimeBetweenResourceTicks < 0f)
            {
                return rawTimeBetweenResourceTicks;
            }

            return Mathf.Max(MinimumTimeBetweenResourceTicks, rawTimeBetweenResourceTicks);
        }
    }

    public float MaximumParryChance = 0.8f;
    /// <summary>
    /// Guaranteed parry returns 1 and bypasses the cap; otherwise, for example, a raw 1.2 is capped
    /// to 0.8.
    /// </summary>
    public float ParryChance
    {
        get
        {
            if(ParryIsGuarenteed)
            {
                return 1;
            }

            return Mathf.Min(MaximumParryChance, RawParryChance);
        }
    }

    public float CriticalHitDamageMultiplier = 2;

    public Color BasicAttackColor = Color.white;

    public float TalentCostMultiplier = 1;
    public float RareTalentProbabilityModifier = 1;
    public float AbilityTalentProbabilityModifier = 1;
    public float EpicTalentProbabilityModifier = 1;
    public float LegendaryTalentProbabilityModifier = 1;

    public float AbsoluteMinimumTimeBetweenAttacks = 0.1f;

    public int AbsoluteMinimumAbilityCost = 5;

    public float AbsoluteMaximumRange = 8;
    public float AbsoluteMaximumRangeForOrbitals = 5.25f;

    public bool ComboResetsOnNightEnd = true;

    public float BasicAttackPierceDamageMultiplier = 1;
    public float BasicAttackPierceKnockbackMultiplier = 1;

    public int MinimumBountyRequirement = 5;

    [Header("Wizard")]
    public int MaximumAbilityCount = 4;

    /// <summary>
    /// Scales the travel time over the range by OrbitalAttackDelayFactor; for example, range 4,
    /// speed 6 and factor 0.5 give about 0.33, and the default factor 0 gives 0.
    /// </summary>
    public float GetOrbitalAttackDelay()
    {
        return (Range / ProjectileSpeed) * OrbitalAttackDelayFactor;
    }

    public bool OrbitalsMoveClockwise = true;
    public int OrbitalDamage = 1;
    public float OrbitalSpeed = 8;
    public float OrbitalRange = 8;
    /// <summary>
    /// Non-positive means not yet captured; AddOrbitalSpeed records the current OrbitalSpeed here
    /// on its first call.
    /// </summary>
    float baseOrbitalSpeed = -1;
    public int MaximumOrbitals = 50;

    public int MaximumHomingObjects = 50;

    public float ElementalSpriteSpeedRatio = 1;
    public float ElementalSpriteSizeRatio = 1;

    public UnityEvent OnAbilityPowerMultiplierUpdated = new UnityEvent();
    public int AbilityDamageOverride = -1;
    float abilityPowerMultiplier = 1;
    /// <summary>
    /// Converts the multiplier to a bonus percentage; for example, 1.25 gives 25, and 0.9 gives
    /// -10.
    /// </summary>
    public int GetAbilityPower()
    {
        return Mathf.RoundToInt((AbilityPowerMultiplier - 1) * 100);
    }
    /// <summary>
    /// Capped on read at ABSOLUTE_MAXIMUM_ABILITY_POWER_MULTIPLIER; the setter stores and compares
    /// the raw value and fires only on change.
    /// </summary>
    public float AbilityPowerMultiplier
    {
        get
        {
            return Mathf.Min(abilityPowerMultiplier, ABSOLUTE_MAXIMUM_ABILITY_POWER_MULTIPLIER);
        }
        set
        {
            if (abilityPowerMultiplier == value)
            {
                return;
            }

            abilityPowerMultiplier = value;
            OnAbilityPowerMultiplierUpdated.Invoke();
        }
    }

    [Header("Warrior")]
    public float StrikeCountMultiplier = 1;
    public int StrikeCount = 2;

    public float ParryKnockbackPower = 0.75f;
    public float TimeBetweenThrowingWeaponThrows = 6;
    public int RagePerTick = 5;
    public float rawTimeBetweenHealthRegenTicks = -1;
    /// <summary>
    /// Same rule as TimeBetweenResourceTicks: the default -1 passes through unchanged, and positive
    /// values are floored at MINIMUM_TIME_BETWEEN_HEALTH_REGEN_TICKS.
    /// </summary>
    public float TimeBetweenHealthRegenTicks
    {
        get
        {
            if (rawTimeBetweenHealthRegenTicks < 0f)
            {
                return rawTimeBetweenHealthRegenTicks;
            }

            return Math.Max(MINIMUM_TIME_BETWEEN_HEALTH_REGEN_TICKS, rawTimeBetweenHealthRegenTicks);
        }
    }
    public int HealthRegenHeal = 5;

    public bool NextHitResetsCombo = true;
    public float FearSlowAmount = 0.5f;

    public float HelperMovementSpeedRatio = 1;
    public UnityEvent OnTheAltarProcced = new UnityEvent();

    /// <summary>
    /// A BonusThrowingWeaponSpeed of 0.25 gives a ratio of 1.25.
    /// </summary>
    public float ThrowingWeaponSpeedRatio
    {
        get
        {
            return 1 + BonusThrowingWeaponSpeed;
        }
    }

    public UnityEvent OnLifestealChanceUpdated = new UnityEvent();
    /// <summary>
    /// Reads and writes RawLifestealChance; assigning that field directly skips
    /// OnLifestealChanceUpdated.
    /// </summary>
    public float GetLifestealChance
    {
        get
        {
            return RawLifestealChance;
        }
        set
        {
            if (RawLifestealChance == value)
            {
                return;
            }

            RawLifestealChance = value;
            OnLifestealChanceUpdated.Invoke();
        }
    }

    public float AbilityCostRatio = 1;

    [Header("Bandit")]
    public int ShotsPerClip = -1;
    public int AbsoluteMaximumShotsPerClip = 1000;

    public UnityEvent OnReloadTimeUpdated = new UnityEvent();
    public float RawReloadTime = 3;
    /// <summary>
    /// Writing RawReloadTime directly skips OnReloadTimeUpdated; only this setter fires it, and
    /// only on change.
    /// </summary>
    public float ReloadTime
    {
        get
        {
            return RawReloadTime;
        }
        set
        {
            if (value == RawReloadTime)
            {
                return;
            }

            RawReloadTime = value;
            OnReloadTimeUpdated.Invoke();
        }
    }

    public UnityEvent OnLuckUpdated = new UnityEvent();
    /// <summary>
    /// Same pattern for RawLuck: changes made through Luck fire OnLuckUpdated, while direct writes
    /// to RawLuck do not.
    /// </summary>
    public float Luck
    {
        get
        {
            return RawLuck;
        }
        set
        {
            if (RawLuck == value)
            {
                return;
            }

            RawLuck = value;
            OnLuckUpdated.Invoke();
        }
    }

    public int RoundsTalentsBonusBasicAttacks = 1;
    public int TalentsPerShop = 3;
    public float ShopCostMultiplier = 1;

    public int BaseShopCommonCost = 5;
    public int BaseShopRareCost = 10;
    public int BaseShopAbilityCost = 25;
    public int BaseShopEpicCost = 25;
    public int BaseLegendaryCost = 50;

    public float ShopRareProbability = BASE_RARE_SHOP_PROBABILITY;
    public float ShopAbilityProbability = BASE_ABILITY_SHOP_PROBABILITY;
    public float ShopEpicProbability = BASE_EPIC_SHOP_PROBABILITY;

    /// <summary>
    /// A negative cost becomes ABSOLUTE_MAXIMUM_COST, and larger costs are capped there, so callers
    /// always get a value between 0 and 999999999.
    /// </summary>
    private int EnsureValidCost(int raw_cost)
    {
        if(raw_cost < 0)
        {
            return ABSOLUTE_MAXIMUM_COST;
        }

        return Mathf.Min(ABSOLUTE_MAXIMUM_COST, raw_cost);
    }

    /// <summary>
    /// Each shop cost is base times ShopCostMultiplier, rounded and then validated; for example, a
    /// rare cost of 10 with multiplier 1.5 gives 15.
    /// </summary>
    public int GetShopRareCost()
    {
        return EnsureValidCost(Mathf.RoundToInt(BaseShopRareCost * ShopCostMultiplier));
    }

    public int GetShopCommonCost()
    {
        return EnsureValidCost(Mathf.RoundToInt(BaseShopCommonCost * ShopCostMultiplier));
    }

    public int GetShopEpicCost()
    {
        return EnsureValidCost(Mathf.RoundToInt(BaseShopEpicCost * ShopCostMultiplier));
    }

    public int GetShopAbilityCost()
    {
        return EnsureValidCost(Mathf.RoundToInt(BaseShopAbilityCost * ShopCostMultiplier));
    }

    public int GetShopLegendaryCost()
    {
        return EnsureValidCost(Mathf.RoundToInt(BaseLegendaryCost * ShopCostMultiplier));
    }

    public int GhostPistolAmmo = 3;




    [Header("Alchemist")]
    public int ExplosionsPerRune = 2;
    public bool ResetChargesOnNightEnd = true;
    public float CollectorProcChanceMultiplier = 1;



    public int ForageIngredientCount = 2;
    public float SigilRequirementRatio = 1;

    public float SoulflameDuration = BASE_SOULFLAME_DURATION;

    public float PrismDamageMultiplier = 0.5f;

    public int TrophiesPerQuest = 1;
    public float CritCountTalentRequirementRatio = 1;

    public float ExhaustionCooldownDecrease = 0.03f;

    public float NonUltimateAbilityCooldownOverride = -1;

    /// <summary>
    /// Both are true when ShotsFired is 0; after that IsThirdHit is true at 3, 6, 9 and IsSecondHit
    /// at 2, 4, 6.
    /// </summary>
    public bool IsThirdHit => ShotsFired % SHOTS_FOR_THIRD_HIT == 0;
    public bool IsSecondHit => ShotsFired % SHOTS_FOR_SECOND_HIT == 0;

    public int BasePoisonedDamage = 4;
    public int ReapplyPoisonedDamage = 2;

    public bool CanGainTalentPoints = true;

    public bool LuckGrantsGold = true;
    public bool AbilitiesRerollOnDuplicateOrMaxReached = true;
    public float MinimumHeightForAbilityTalentOverride = -1;
    public float MinimumHeightForEpicTalentOverride = -1;
    public float MinimumHeightForLegendaryTalentOverride = -1;
    public float TimeBetweenLevelUps = -1;
    public float LooseChangeMultiplier = 1;
    public bool CanGainBulletSize = true;
    public float WavesModeComboPointMultiplier = 1;




    


    /// <summary>
    /// Caps knockback at 1; the stored KnockbackPower may be higher.
    /// </summary>
    public float GetKnockbackPower()
    {
        return Mathf.Min(KnockbackPower, 1);
    }

    /// <summary>
    /// Damage never drops below 1; for example, 3 + (-5) becomes 1.
    /// </summary>
    public void AddAttackDamage(int value)
    {
        AttackDamage = Mathf.Clamp(AttackDamage + value, 1, int.MaxValue);
    }
    
    // Return the amount of change
    public int AddOrbitals(int count)
    {
        // For example, 48 orbitals plus 5 with MaximumOrbitals 50 ends at 50 and returns 2;
        // removals return a negative change.
        int previous_value = OrbitalCount;
        OrbitalCount = Mathf.Clamp(OrbitalCount + count, 0, MaximumOrbitals);
        return OrbitalCount - previous_value;
    }

    // Return the amount of change
    public float AddOrbitalSpeed(float ratio)
    {
        // Each call adds a share of the base speed captured on the first call, not of the current
        // speed. For example, base 8 and ratio 0.25 add 2 per call (8, 10, 12, 14), then the
        // result is capped at 15.
        if(baseOrbitalSpeed <= 0)
        {
            baseOrbitalSpeed = OrbitalSpeed;
        }

        float previous_value = OrbitalSpeed;
        OrbitalSpeed = Mathf.Min(15, OrbitalSpeed + (baseOrbitalSpeed * ratio));
        return OrbitalSpeed - previous_value;
    }

    /// <summary>
    /// When CanGainBulletSize is false, every gain is ignored.
    /// </summary>
    public void GainBulletSize(float bullet_size)
    {
        if (!CanGainBulletSize)
        {
            return;
        }

        BulletSize += bullet_size;
    }

    // Return if the attack criticall hit
    public bool HasCriticallyHit(EnemyUnit enemy, Attack attack, StatusEffect status_effect_source)
    {
        // A hit from a status effect reuses that effect's stored crit result and skips every check
        // below, the Metallic check included.
        if(status_effect_source != null)
        {
            return status_effect_source.HasCrit;
        }

            bool is_ability = attack.IsAbility;
        bool is_basic = attack.IsBasicAttack;
        bool is_orb = attack.IsOrb;

        // Metallic elites are never critically hit by direct attacks.
        if (enemy.EliteTrait == EliteTraitType.Metallic)
        {
            return false;
        }

        // A failed orb roll falls through to the checks below, so an orb gets a second chance at
        // the normal rate.
        if (is_orb)
        {
            if (UnityEngine.Random.value < OrbCriticalStrikeChance)
            {
                return true;
            }
        }

        // Guaranteed crits come first: an Elementalist basic attack on an enemy with any status
        // effect, or a Typhoon basic attack with orbital movement. A Cinderoot third ingredient
        // instead gives a flat 50% roll.
        if (is_basic && HasElementalist && enemy.HasAnyStatusEffect())
        {
            return true;
        }
        else if (is_basic && HasTyphoon && attack.MovementStyle is OrbitalMovementStyle)
        {
            return true;
        }
        else if (attack.SourceAbility != null && attack.SourceAbility.ThirdIngredient == HerbType.Cinderoot)
        {
            return UnityEngine.Random.value < 0.5f;
        }

        // Later rules override earlier ones. Base chance is replaced by ability chance plus the
        // enemy's vulnerability, then by the soulflame chance when the attack has the soulflame
        // tag, then by any positive CritChanceOverride.
        float crit_chance = CriticalStrikeChance;

        if (is_ability)
        {
            crit_chance = AbilityCriticalStrikeChance + enemy.AbilityCritVurnerability;
        }

        if (attack.Tags.Contains(SoulflameGameplayElement.ATTACK_TAG))
        {
            crit_chance = SoulflameCritChance;
        }

        if (attack.CritChanceOverride > 0)
        {
            crit_chance = attack.CritChanceOverride;
        }

        // Uses <=, unlike the orb roll's <, so a chance of 1 always crits.
        return UnityEngine.Random.value <= crit_chance;
    }

    /// <summary>
    /// Only kill and sacrifice combos are tracked; other types log an error and count as 0.
    /// </summary>
    public int GetComboCount(ComboType combo_type)
    {
        switch (combo_type)
        {
            case ComboType.Kills: return CurrentKillComboCount;
            case ComboType.Sacrifices: return CurrentSacrificeComboCount;
            default:
                Debug.LogError("Combo type: " + combo_type.ToString() + " is not currently supported.");
                return 0;
        }
    }

    public Ability GetAbilityForSlotIndex(int index)
    {
        return Abilities[index];
    }

    public int GetSlotIndexForAbility(Ability ability)
    {
        return GetOrderIndexForAbility(ability);
    }

    /// <summary>
    /// Compares by reference across all slots; an ability that isn't slotted logs an error and
    /// returns -1.
    /// </summary>
    public int GetOrderIndexForAbility(Ability ability)
    {
        for (int i = 0; i < Abilities.Length; i++)
        {
            if (ability == Abilities[i])
            {
                return i;
            }
        }

        Debug.LogError("Couldn't find order index for ability: " + ability.ReferenceName);
        return -1;
    }

    public int GetOrderIndexForSlotIndex(int slot_index)
    {
        return slot_index;
    }

    /// <summary>
    /// The ability must already be in a slot. Whatever held the target slot moves to the ability's
    /// old slot; for example, [A, B] with A moved to slot 1 becomes [B, A].
    /// </summary>
    public void SwapAbilityToSlot(Ability ability, int new_slot_index)
    {
        int current_slot_index = GetSlotIndexForAbility(ability);

        if (current_slot_index == new_slot_index)
        {
            return;
        }

        Ability ability_swapped = Abilities[new_slot_index];
        Abilities[current_slot_index] = ability_swapped;
        Abilities[new_slot_index] = ability;
    }


    /// <summary>
    /// Always appended to AbilityList, but placed only into the first empty slot; when all slots
    /// are taken, it stays list-only.
    /// </summary>
    public void AddAbility(Ability ability)
    {
        AbilityList.Add(ability);

        for (int i = 0; i < Abilities.Length; i++)
        {
            if(Abilities[i] == null)
            {
                Abilities[i] = ability;
                return;
            }
        }
    }

    /// <summary>
    /// Clears every slot that holds this ability, not just the first.
    /// </summary>
    public void RemoveAbility(Ability ability)
    {
        AbilityList.Remove(ability);

        for (int i = 0; i < Abilities.Length; i++)
        {
            if (Abilities[i] == ability)
            {
                Abilities[i] = null;
            }
        }
    }

    /// <summary>
    /// Adds the talent to both purchase lists and increments its ID count.
    /// </summary>
    public void AddTalent(Talent talent)
    {
        PurchasedTalents.Add(talent);
        PurchasedTalentsThisTree.Add(talent);

        if (TalentCountByTalentID.ContainsKey(talent.TalentID))
        {
            TalentCountByTalentID[talent.TalentID] += 1;
        }
        else
        {
            TalentCountByTalentID.Add(talent.TalentID, 1);
        }

        // Equip runs after the purchase is recorded, so the talent's own Equip logic already sees
        // itself in the lists and counts.
        talent.Equip();

        if (talent.HasEnhancement && !EnhancingPurchasedTalents.Exists(t => t.GetType() == talent.GetType()))
        {
            EnhancingPurchasedTalents.Add(talent);
        }
    }

    /// <summary>
    /// List.Remove drops only the first matching entry from each list before the talent is
    /// unequipped.
    /// </summary>
    public void RemoveTalent(Talent talent)
    {
        PurchasedTalents.Remove(talent);
        EnhancingPurchasedTalents.Remove(talent);
        talent.Unequip();
    }

}
