/*
 * Places talents on a tree of positions held by TalentManager and decides what kind of talent each
 * new spot gets. Generate turns the base chances into countdown counters and builds the epic pool
 * for this structure. AddRandomTalent then tries clan, package discovery, mythic, legendary, epic
 * and rare talents in that order, and falls back to a common talent. The random adders count down
 * some of the other kinds' counters, so a kind comes up once its counter reaches zero and its
 * height and position checks pass. Every addition ends in AddTalentToStructure, which registers
 * the talent by position and rarity and raises OnTalentAdded.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public abstract class TalentStructure
{
    public bool Debugging;

    /// <summary>
    /// Single steps of CARDINAL_OFFSET (125) in the four grid directions; for example,
    /// CardinalRightOffset is (125, 0).
    /// </summary>
    public static Vector2 CardinalUpOffset = Vector2.up * CARDINAL_OFFSET;
    public static Vector2 CardinalDownOffset = Vector2.down * CARDINAL_OFFSET;
    public static Vector2 CardinalRightOffset = Vector2.right * CARDINAL_OFFSET;
    public static Vector2 CardinalLeftOffset = Vector2.left * CARDINAL_OFFSET;

    /// <summary>
    /// The order is up, down, right, left, and CornerOffsets and UpwardsOffsets index into it in
    /// that order. Static initialisers run in declaration order, so this list must stay below the
    /// four offsets it reads and above the lists that read it.
    /// </summary>
    public static List<Vector2> CardinalOffsets = new List<Vector2>()
    {
        CardinalUpOffset,
        CardinalDownOffset,
        CardinalRightOffset,
        CardinalLeftOffset
    };

    /// <summary>
    /// Diagonal neighbours, in the order up-right, up-left, down-right, down-left. Each is a sum
    /// such as (125, 125), whose length is 125·√2 ≈ 176.8.
    /// </summary>
    public static List<Vector2> CornerOffsets = new List<Vector2>()
    {
        CardinalOffsets[0] + CardinalOffsets[2],
        CardinalOffsets[0] + CardinalOffsets[3],
        CardinalOffsets[1] + CardinalOffsets[2],
        CardinalOffsets[1] + CardinalOffsets[3]
    };

    /// <summary>
    /// Neighbours with a positive y: straight up, up-right and up-left.
    /// </summary>
    public static List<Vector2> UpwardsOffsets = new List<Vector2>()
    {
        CardinalOffsets[0],
        CardinalOffsets[0] + CardinalOffsets[2],
        CardinalOffsets[0] + CardinalOffsets[3],
    };

    /// <summary>
    /// Height gates that AddRandomTalent compares against a position's y; a talent of that kind
    /// needs a y strictly above the gate. There the legendary gate is also divided by the legendary
    /// probability modifier.
    /// </summary>
    public const float MIN_HEIGHT_FOR_TALENT_PACKAGE = 1770;
    public const float MIN_HEIGHT_FOR_MYTHIC_TALENT = 6195;
    public const float MIN_HEIGHT_FOR_LEGENDARY_TALENT = 3982.5f;
    public const float CORNER_OFFSET = 177.0f;
    public const float CARDINAL_OFFSET = 125.0f;
    public bool Initialised;
    public Talent DefaultTalent;
    public Type DefaultTalentType;
    protected RunManager runManager;
    protected TalentManager talentManager;
    protected ChallengeManager challengeManager;
    protected StatisticsManager statisticsManager;

    /// <summary>
    /// Base chances per placement. Generate and the resets turn each into a countdown length by
    /// flooring its inverse: 1/0.0375 ≈ 26.7 gives 26, 1/0.125 gives 8 and 1/0.01 gives 100. The
    /// mythic value is used differently, as a single roll per Generate call.
    /// </summary>
    private const float BASE_EPIC_TALENT_PROBABILITY = 0.0375f;
    private const float BASE_TALENT_PACKAGE_DISCOVERY_PROBABILITY = 0.0375f;
    private const float BASE_LEGENDARY_TALENT_PROBABILITY = 0.01f;
    private const float BASE_RARE_TALENT_PROBABILITY = 0.125f;
    private const float BASE_CLAN_TALENT_PROBABILITY = 0.0375f;
    private const float ABILITY_GAIN_TALENT_PROBABILITY = 0.25f;
    private const float MYTHIC_TALENT_CHANCE_PER_STRUCTURE = 0.33f;

    /// <summary>
    /// These are evaluated on every read, so a change to a character sheet modifier only affects a
    /// counter at its next reset. Package discovery and clan chances take no modifier.
    /// </summary>
    private float legendaryTalentProbability => BASE_LEGENDARY_TALENT_PROBABILITY * runManager.CharacterSheet.LegendaryTalentProbabilityModifier;
    private float epicTalentProbability => BASE_EPIC_TALENT_PROBABILITY * runManager.CharacterSheet.EpicTalentProbabilityModifier;
    private float rareTalentProbability => BASE_RARE_TALENT_PROBABILITY * runManager.CharacterSheet.RareTalentProbabilityModifier;
    private float abilityGainTalentProbability => ABILITY_GAIN_TALENT_PROBABILITY * runManager.CharacterSheet.AbilityTalentProbabilityModifier;
    private float talentPackageDiscoveryTalentProbability => BASE_TALENT_PACKAGE_DISCOVERY_PROBABILITY;
    private float clanTalentProbability => BASE_CLAN_TALENT_PROBABILITY;

    /// <summary>
    /// Countdowns until the next talent of each special kind. When one is at or below zero, that
    /// kind is tried and the counter is reset to its full length. A counter can go negative while
    /// height or other conditions keep its kind from being tried.
    /// </summary>
    private int talentsUntilNextLegendary;
    private int talentsUntilNextEpic;
    private int talentsUntilNextRare;
    private int talentsUntilNextAbilityGainTalent;
    private int talentsUntilNextTalentPackageDiscovery;
    private int talentsUntilNextClan;
    /// <summary>
    /// Rolled once per Generate call and cleared once a mythic is placed, so AddRandomTalent places
    /// at most one mythic per Generate call.
    /// </summary>
    private bool addMythicTalentThisStructure;

    /// <summary>
    /// Epic types still on offer in this structure. Generate builds the list without any type
    /// already purchased, and each epic placed is removed so it cannot repeat.
    /// </summary>
    private List<Type> possibleEpicTalentTypes;

    /// <summary>
    /// These defaults are used only when the character sheet's matching override is negative.
    /// </summary>
    public float MinimumHeightForEpicTalent = 1416;
    public float MinimumHeightForAbilityTalent = 531f;

    /// <summary>
    /// Spot for the first talent, one cardinal step below the origin: (0, -125).
    /// </summary>
    protected Vector2 DefaultTalentPosition = Vector2.down * CARDINAL_OFFSET;

    /// <summary>
    /// Portal types not yet drawn; AddRandomPortalTalent refills this list only when it is empty.
    /// </summary>
    private List<Type> remainingPortalTypes = new();

    /// <summary>
    /// DefaultTalentType is set here only when the manager carries an override. If it stays null,
    /// AddDefaultTalent falls back to a challenge, trait or random choice.
    /// </summary>
    public TalentStructure()
    {
        runManager = Manager.Get<RunManager>();
        talentManager = Manager.Get<TalentManager>();
        challengeManager = Manager.Get<ChallengeManager>();
        statisticsManager = Manager.Get<StatisticsManager>();

        if (talentManager.DefaultTalentTypeOverride != null)
        {
            DefaultTalentType = talentManager.DefaultTalentTypeOverride;
        }
    }

    public virtual void Initialise()
    {
        Initialised = true;
    }

    /// <summary>
    /// Resets all generation state for this structure. It has to run before AddRandomTalent, which
    /// reads the counters and the epic pool set here.
    /// </summary>
    public virtual void Generate()
    {
        // Drops every epic type for which a talent of exactly that type has already been
        // purchased.
        possibleEpicTalentTypes = runManager.CharacterClass.GetOrCreateRunData().EpicTypes.Where(t => !talentManager.PurchasedTalents.Exists(talent => talent.GetType() == t)).ToList();

        // For example, an epic modifier of 2 gives a chance of 0.075, and 1/0.075 ≈ 13.3, so the
        // first epic comes after 13 countdown steps.
        talentsUntilNextEpic = Mathf.FloorToInt(1 / epicTalentProbability);

        talentsUntilNextLegendary = Mathf.FloorToInt(1 / legendaryTalentProbability);

        // Forces a short legendary countdown of 5. While this flag is set, AddRandomTalent also
        // ignores the legendary height gate.
        if (runManager.CharacterSheet.NextLegendaryIsLowOnTree)
        {
            talentsUntilNextLegendary = 5;
        }

        // A negative chance pushes the ability countdown far past any realistic number of
        // placements.
        if (abilityGainTalentProbability < 0)
        {
            talentsUntilNextAbilityGainTalent = 100000000;
        }
        else
        {
            // Only this first countdown is halved. With the base chance of 0.25, 1/0.25 = 4
            // becomes 2, while later resets in AddRandomRareTalent use the full 4.
            talentsUntilNextAbilityGainTalent = Mathf.FloorToInt(1 / abilityGainTalentProbability) / 2;
        }

        talentsUntilNextTalentPackageDiscovery = Mathf.FloorToInt(1 / talentPackageDiscoveryTalentProbability);

        talentsUntilNextClan = Mathf.FloorToInt(1 / clanTalentProbability);

        talentsUntilNextRare = Mathf.FloorToInt(1 / rareTalentProbability);

        // Random.value lies in [0, 1], so this is true about a third of the time.
        addMythicTalentThisStructure = UnityEngine.Random.value < MYTHIC_TALENT_CHANCE_PER_STRUCTURE;

        if (talentManager.TestingMythic)
        {
            addMythicTalentThisStructure = true;
        }
    }

    public bool TalentExistsAtPosition(Vector2 position)
    {
        return GetTalentAtPosition(position) != null;
    }

    public List<Talent> GetTalentsWithinBounds(Bounds bounds)
    {
        // Scans every placed talent; each 2D position is tested inside the bounds with z = 0.
        return talentManager.TalentsByPosition.Values.Where(t => bounds.Contains(t.Position)).ToList();
    }

    public List<Talent> GetTalentsWithinRange(Vector2 position, float range)
    {
        // Compares squared distances to avoid a square root, and talents exactly at the range are
        // included. For example, a range of 125 gives 15625, which a talent 125 units away meets.
        float sq_range = range * range;

        return talentManager.TalentsByPosition.Values.Where(t => Vector3.SqrMagnitude(position - t.Position) <= sq_range).ToList();
    }

    public Talent GetTalentAtPosition(Vector2 position)
    {
        // The dictionary lookup uses exact Vector2 equality, so a position must be computed the
        // same way it was stored. A null result means the spot is free.
        if (!talentManager.TalentsByPosition.ContainsKey(position))
        {
            return null;
        }

        return talentManager.TalentsByPosition[position];
    }

    /// <summary>
    /// Puts a new talent at the old talent's position and index. An explicit type name wins over
    /// rarity; otherwise the rarity picks the random adder, and any other rarity gives a common.
    /// The old talent must already be gone from TalentsByPosition, because AddTalentToStructure
    /// refuses an occupied position and returns null.
    /// </summary>
    public Talent AddReplacementTalent(Talent talent_to_replace, string target_replacement_type, TalentRarity rarity, string ability_reference = "")
    {
        var position = talent_to_replace.Position;

        if (!string.IsNullOrEmpty(target_replacement_type))
        {
            // Ability gain talents are matched by the type's full name. When an ability reference
            // is given, that ability type is created by reflection and handed to a new ability
            // gain talent.
            if (target_replacement_type == talentManager.AbilityGainTalentType.ToString() && !string.IsNullOrEmpty(ability_reference))
            {
                var target_ability = (Ability)Activator.CreateInstance(Type.GetType(ability_reference));

                return AddSpecificAbilityGainTalent(position, target_ability, talent_to_replace.Index);
            }

            // Type.GetType resolves the name, and the resolved type needs a parameterless
            // constructor for AddTalentOfType.
            return AddTalentOfType(Type.GetType(target_replacement_type), position, talent_to_replace.Index, false);
        }

        if (rarity == TalentRarity.Legendary)
        {
            return AddRandomLegendaryTalent(position, talent_to_replace.Index);
        }

        if (rarity == TalentRarity.Epic)
        {
            return AddRandomEpicTalent(position, talent_to_replace.Index);
        }

        if (rarity == TalentRarity.Rare)
        {
            // Passing false means a rare replacement never becomes an ability gain talent.
            return AddRandomRareTalent(position, talent_to_replace.Index, false);
        }

        return AddRandomCommonTalent(position, talent_to_replace.Index);
    }

    /// <summary>
    /// Adds a new talent to the structure at the given position.
    /// </summary>
    public Talent AddRandomTalent(Vector2 position)
    {
        // Each gate takes the character sheet override when it is zero or above, and the default
        // otherwise. For example, with no legendary override and a modifier of 2, the gate is
        // 3982.5 / 2 = 1991.25.
        float min_depth_for_ability_talents_override = runManager.CharacterSheet.MinimumHeightForAbilityTalentOverride;
        float min_depth_for_ability_talents = min_depth_for_ability_talents_override >= 0 ? min_depth_for_ability_talents_override : MinimumHeightForAbilityTalent;

        float min_depth_for_legendary_talents_override = runManager.CharacterSheet.MinimumHeightForLegendaryTalentOverride;
        float min_depth_for_legendary_talents = min_depth_for_legendary_talents_override >= 0 ? min_depth_for_legendary_talents_override : MIN_HEIGHT_FOR_LEGENDARY_TALENT / runManager.CharacterSheet.LegendaryTalentProbabilityModifier;

        float min_depth_for_epic_talents_override = runManager.CharacterSheet.MinimumHeightForEpicTalentOverride;
        float min_depth_for_epic_talents = min_depth_for_epic_talents_override >= 0 ? min_depth_for_epic_talents_override : MinimumHeightForEpicTalent;

        float min_depth_for_mythic_talents = MIN_HEIGHT_FOR_MYTHIC_TALENT;

        // The gates are strict, so a talent exactly at the gate height does not qualify.
        var can_be_ability_talent = position.y > min_depth_for_ability_talents;
        var can_be_epic_talent = position.y > min_depth_for_epic_talents;
        // A mythic needs the height, this structure's roll and no challenge in progress.
        var can_be_mythic_talent = position.y > min_depth_for_mythic_talents && addMythicTalentThisStructure && !challengeManager.ChallengeIsInProgress;

        if (talentManager.TestingMythic)
        {
            can_be_mythic_talent = position.y > min_depth_for_mythic_talents && addMythicTalentThisStructure && !challengeManager.ChallengeIsInProgress;
        }

        // Package discovery also needs choosable packages left, discovery enabled in the run data
        // and a y above its own gate.
        var can_be_talent_package_discovery = runManager.CharacterClass.RunData.GetRemainingChoosablePackages().Count > 0 && runManager.CharacterClass.RunData.TalentPackagesCanBeDiscovered && position.y > MIN_HEIGHT_FOR_TALENT_PACKAGE;
        var can_be_legendary_talent = runManager.CharacterSheet.NextLegendaryIsLowOnTree || position.y > min_depth_for_legendary_talents;

        // For the kinds with a countdown, the counter resets before the position check. A refused
        // spot therefore still starts a new countdown, and the talent falls through to the kinds
        // below.
        if (runManager.CharacterClass.HasClans && runManager.ActiveClans != null && runManager.ActiveClans.Count > 0 && talentsUntilNextClan <= 0)
        {
            talentsUntilNextClan = Mathf.FloorToInt(1 / clanTalentProbability);

            if (talentManager.CanPlaceTalentPackageDiscoveryInPosition(position))
            {
                return AddClanTalent(position);
            }
        }

        if (can_be_talent_package_discovery && talentsUntilNextTalentPackageDiscovery <= 0)
        {
            talentsUntilNextTalentPackageDiscovery = Mathf.FloorToInt(1 / talentPackageDiscoveryTalentProbability);

            if (talentManager.CanPlaceTalentPackageDiscoveryInPosition(position))
            {
                return AddTalentPackageTalent(position);
            }
        }

        // Mythics have no countdown: the first eligible position the manager accepts gets one.
        if (can_be_mythic_talent && runManager.CharacterClass.RunData.MythicTypes.Count > 0 && talentManager.CanPlaceMythicTalentInPosition(position))
        {
            var mythic_talent = AddRandomMythicTalent(position);
            addMythicTalentThisStructure = false;
            return mythic_talent;
        }

        if (can_be_legendary_talent && talentsUntilNextLegendary <= 0 && runManager.CharacterClass.RunData.LegendaryTypes.Count > 0)
        {
            talentsUntilNextLegendary = Mathf.FloorToInt(1 / legendaryTalentProbability);

            if (talentManager.CanPlaceLegendaryTalentInPosition(position))
            {
                var legendary_talent = AddRandomLegendaryTalent(position);
                // Clearing the flag brings back the normal legendary height gate for later
                // placements.
                runManager.CharacterSheet.NextLegendaryIsLowOnTree = false;
                return legendary_talent;
            }
        }

        if (can_be_epic_talent && talentsUntilNextEpic <= 0 && possibleEpicTalentTypes.Count > 0)
        {
            talentsUntilNextEpic = Mathf.FloorToInt(1 / epicTalentProbability);

            if (talentManager.CanPlaceEpicTalentInPosition(position))
            {
                return AddRandomEpicTalent(position);
            }
        }

        // Rare talents have no position check. The ability height flag is passed on so
        // AddRandomRareTalent may turn this rare into an ability gain talent.
        if (talentsUntilNextRare <= 0)
        {
            talentsUntilNextRare = Mathf.FloorToInt(1 / rareTalentProbability);

            return AddRandomRareTalent(position, -1, can_be_ability_talent);
        }

        return AddRandomCommonTalent(position);
    }

    /// <summary>
    /// Draws a common type, rerolls unwanted types low on the tree, may swap in a blank, then
    /// counts down every special counter except the ability one.
    /// </summary>
    public Talent AddRandomCommonTalent(Vector2 position, int index = -1)
    {
        var type = runManager.CharacterClass.GetRandomTalentType(TalentRarity.Common);

        // Below y 750, a CashOutTalent is rerolled up to 10 times, and it stays if every reroll
        // draws it again. Below 500, the alchemy check runs as well, after this one.
        if (position.y < 750)
        {
            for (int times_to_try_reroll = 10; times_to_try_reroll > 0 && type == typeof(CashOutTalent); times_to_try_reroll--)
            {
                type = runManager.CharacterClass.GetRandomTalentType(TalentRarity.Common);
            }
        }

        if (position.y < 500)
        {
            for (int times_to_try_reroll = 10; times_to_try_reroll > 0 && type == typeof(AlchemyTalent); times_to_try_reroll--)
            {
                type = runManager.CharacterClass.GetRandomTalentType(TalentRarity.Common);
            }
        }

        // This is applied after the rerolls, so a blank can land at any height.
        if (UnityEngine.Random.value <= talentManager.BlankTalentChance)
        {
            type = typeof(BlankTalent);
        }

        talentsUntilNextEpic--;
        talentsUntilNextRare--;
        talentsUntilNextLegendary--;
        talentsUntilNextTalentPackageDiscovery--;
        talentsUntilNextClan--;

        // The roll only takes effect if the chosen type allows mystery talents; AddTalentOfType
        // applies that check.
        var is_mystery_talent = UnityEngine.Random.value < talentManager.MysteryTalentChance;
        return AddTalentOfType(type, position, index, is_mystery_talent);
    }

    public Talent AddRandomRareTalent(Vector2 position, int index = -1, bool can_be_ability = true)
    {
        // A testing override is used once and then cleared.
        var type = talentManager.TestingRareType != null ? talentManager.TestingRareType : runManager.CharacterClass.GetRandomTalentType(TalentRarity.Rare);
        talentManager.TestingRareType = null;
        var is_mystery_talent = UnityEngine.Random.value < talentManager.MysteryTalentChance;

        // The ability countdown only moves on rare placements that are allowed to become ability
        // talents. When it reaches zero, the rare becomes an ability gain talent that is never a
        // mystery, and the countdown restarts at the full 1/p, for example 4 for the base chance.
        if (runManager.CanGainMoreAbilities && can_be_ability && runManager.CharacterClass.HasAbilities)
        {
            if (talentsUntilNextAbilityGainTalent <= 0)
            {
                type = talentManager.AbilityGainTalentType;
                talentsUntilNextAbilityGainTalent = Mathf.FloorToInt(1 / abilityGainTalentProbability);
                is_mystery_talent = false;
            }

            else
            {
                talentsUntilNextAbilityGainTalent--;
            }
        }

        // The rare counter is not touched here, because AddRandomTalent resets it before the call.
        talentsUntilNextEpic--;
        talentsUntilNextLegendary--;
        talentsUntilNextTalentPackageDiscovery--;
        talentsUntilNextClan--;

        return AddTalentOfType(type, position, index, is_mystery_talent);
    }

    public Talent AddTalentPackageTalent(Vector2 position, int index = -1)
    {
        // Changes no counters; AddRandomTalent resets the discovery counter before calling this.
        return AddTalentOfType(talentManager.TalentPackageDiscoveryTalentType, position, index, false);
    }

    public VisitClanTalent AddClanTalent(Vector2 position, int index = -1)
    {
        // Counts down every counter except the clan counter, which AddRandomTalent resets, and the
        // ability counter.
        talentsUntilNextEpic--;
        talentsUntilNextLegendary--;
        talentsUntilNextTalentPackageDiscovery--;
        talentsUntilNextRare--;
        return (VisitClanTalent)AddTalentOfType(talentManager.ClanVisitTalentType, position, index, false);
    }

    /// <summary>
    /// Unless a testing type is set, picks uniformly from the epic pool (integer Random.Range
    /// excludes the upper bound) and removes the pick from the pool. AddRandomTalent checks that
    /// the pool is not empty first. Only the rare counter is counted down.
    /// </summary>
    private Talent AddRandomEpicTalent(Vector2 position, int index = -1)
    {
        var type = talentManager.TestingEpicType != null ? talentManager.TestingEpicType : possibleEpicTalentTypes[UnityEngine.Random.Range(0, possibleEpicTalentTypes.Count)];
        talentManager.TestingEpicType = null;

        possibleEpicTalentTypes.Remove(type);

        talentsUntilNextRare--;

        return AddTalentOfType(type, position, index, false);
    }

    /// <summary>
    /// Prefers legendaries whose type name is not yet among the class's saved discovered talents.
    /// When all are discovered, it falls back to any remaining legendary type.
    /// </summary>
    private Type GetRandomLegendaryType()
    {
        if (talentManager.TestingLegendaryType != null)
        {
            var legendary_type = talentManager.TestingLegendaryType;
            talentManager.TestingLegendaryType = null;
            return legendary_type;
        }

        var discovered_talent_references = SaveManager.GetDiscoveredTalentForClass(runManager.CharacterClass);

        var undiscovered_legendaries = runManager.CharacterClass.RunData.LegendaryTypes.Where(t => !discovered_talent_references.Contains(t.ToString())).ToList();

        if (undiscovered_legendaries.Count > 0)
        {
            return undiscovered_legendaries[UnityEngine.Random.Range(0, undiscovered_legendaries.Count)];
        }

        return runManager.CharacterClass.RunData.LegendaryTypes[UnityEngine.Random.Range(0, runManager.CharacterClass.RunData.LegendaryTypes.Count)];
    }

    private Type GetRandomMythicType()
    {
        return runManager.CharacterClass.RunData.MythicTypes[UnityEngine.Random.Range(0, runManager.CharacterClass.RunData.MythicTypes.Count)];
    }

    private Talent AddRandomLegendaryTalent(Vector2 position, int index = -1)
    {
        var type = GetRandomLegendaryType();
        talentManager.TestingLegendaryType = null;

        // Removing the type from the class's run data keeps it from being drawn again while that
        // list is in use, including by other structures.
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(type);

        talentsUntilNextRare--;
        talentsUntilNextEpic--;
        talentsUntilNextTalentPackageDiscovery--;
        talentsUntilNextClan--;

        return AddTalentOfType(type, position, index, false);
    }

    /// <summary>
    /// Mythics are drawn uniformly and removed like legendaries, and they count down every counter
    /// except the ability one.
    /// </summary>
    private Talent AddRandomMythicTalent(Vector2 position, int index = -1)
    {
        var type = GetRandomMythicType();

        runManager.CharacterClass.RunData.MythicTypes.Remove(type);

        talentsUntilNextRare--;
        talentsUntilNextEpic--;
        talentsUntilNextTalentPackageDiscovery--;
        talentsUntilNextClan--;
        talentsUntilNextLegendary--;

        return AddTalentOfType(type, position, index, false);
    }

    /// <summary>
    /// Places the first talent and remembers it in DefaultTalent. The choice runs in this order: an
    /// explicit default type, added and purchased; then a talent for the current challenge's first
    /// added ability; then an ability gain trait already on the character sheet; then a random
    /// talent, which is purchased.
    /// </summary>
    public Talent AddDefaultTalent()
    {
        Talent target_talent;

        if (DefaultTalentType != null)
        {
            target_talent = AddTalentOfType(DefaultTalentType, DefaultTalentPosition, -1, false);
            talentManager.PurchaseTalent(target_talent);
        }

        else
        {
            var challenge_ignore_purchase = false;

            // A matching trait is registered as it is. It keeps its own Position, Initialise is
            // not called on it and it is not purchased here.
            var target_ability_gain_talent = runManager.CharacterSheet.AddedTraits.FirstOrDefault(t => TypeUtility.TargetTypeInheritsFromType(t.GetType(), typeof(AbilityGainTalent)));

            // A challenge overrides any trait found above, and the points spent are reset after
            // the purchase. AddSpecificAbilityGainTalent already registers the talent, so the flag
            // skips a second AddTalentToStructure call, which would hit the occupied-position
            // check.
            if (challengeManager.CurrentChallenge != null)
            {
                target_ability_gain_talent = AddSpecificAbilityGainTalent(DefaultTalentPosition, challengeManager.CurrentChallenge.AddedAbilities.FirstOrDefault(), -1);
                talentManager.PurchaseTalent(target_ability_gain_talent);
                runManager.TalentPointsSpent = 0;
                challenge_ignore_purchase = true;
            }

            if (target_ability_gain_talent != null)
            {
                target_talent = target_ability_gain_talent;

                if (!challenge_ignore_purchase)
                {
                    AddTalentToStructure(target_talent);
                }
            }

            else
            {
                target_talent = AddRandomTalent(DefaultTalentPosition);
                talentManager.PurchaseTalent(target_talent);
            }
        }

        DefaultTalent = target_talent;

        return target_talent;
    }

    /// <summary>
    /// Draws portal types without replacement. Once all are used, the list is refilled from the
    /// class's portal types, minus any Waves mode bans matched by type name.
    /// </summary>
    public Talent AddRandomPortalTalent(Vector2 position)
    {
        if (remainingPortalTypes.Count <= 0)
        {
            remainingPortalTypes = runManager.CharacterClass.PortalTypes;

            if (runManager.GameMode == GameMode.Waves)
            {
                remainingPortalTypes.RemoveAll(p => runManager.CharacterClass.WavesModePortalBans.Exists(p_b => p.Name == p_b.Name));
            }
        }

        var type = remainingPortalTypes[UnityEngine.Random.Range(0, remainingPortalTypes.Count)];
        remainingPortalTypes.Remove(type);

        return AddTalentOfType(type, position, -1, false);
    }

    /// <summary>
    /// Builds the ability gain talent directly, so its position and ability are set before
    /// Initialise runs.
    /// </summary>
    private AbilityGainTalent AddSpecificAbilityGainTalent(Vector2 position, Ability target_ability, int index)
    {
        var ability_gain_talent = new AbilityGainTalent();
        ability_gain_talent.Position = position;
        ability_gain_talent.AbilityToGain = target_ability;
        InitialiseAndAddTalent(ability_gain_talent, index);

        return ability_gain_talent;
    }

    /// <summary>
    /// Registers a placed talent in the manager's lookups. A second talent at the same position is
    /// refused with an error and null, and the add methods pass that null back to their callers.
    /// Rarity lists are created on first use, and OnTalentAdded is raised only after registration
    /// succeeds.
    /// </summary>
    protected Talent AddTalentToStructure(Talent talent)
    {
        if (talent.IsAbilityTalent)
        {
            talentManager.AbilityTalents.Add(talent);
        }

        if (talentManager.TalentsByPosition.ContainsKey(talent.Position))
        {
            Debug.LogError("Trying to place " + talent.ReferenceName + " on the tree where there is already " + talentManager.TalentsByPosition[talent.Position].ReferenceName);
            return null;
        }

        talentManager.TalentsByPosition.Add(talent.Position, talent);

        if (talentManager.TalentListsByRarity.ContainsKey(talent.Rarity))
        {
            talentManager.TalentListsByRarity[talent.Rarity].Add(talent);
        }

        else
        {
            talentManager.TalentListsByRarity.Add(talent.Rarity, new List<Talent> { talent });
        }

        talentManager.OnTalentAdded.Invoke(talent);

        return talent;
    }

    protected Talent AddTalentOfType(Type talent_type, Vector2 position, int index, bool is_mystery_talent)
    {
        // Creates the talent by reflection, so the type needs a public parameterless constructor.
        // A talent is a mystery only if both the roll and the type's CanBeMysteryTalent allow it.
        var talent = (Talent)Activator.CreateInstance(talent_type);
        talent.IsMysteryTalent = is_mystery_talent && talent.CanBeMysteryTalent;
        talent.Position = position;

        return InitialiseAndAddTalent(talent, index);
    }

    protected Talent InitialiseAndAddTalent(Talent talent, int index)
    {
        // Initialise runs before registration. New placements pass -1 as the index, and
        // replacements pass the old talent's index.
        talent.Initialise(index);
        return AddTalentToStructure(talent);
    }
}
