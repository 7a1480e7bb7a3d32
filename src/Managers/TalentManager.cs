/*
 * Holds the runtime state of the current talent tree: talents looked up by position, index and
 * rarity, the revealed list, and the events other code listens to. When the mastery manager
 * reports a mastery, a new TalentStructure of the class's type is created, announced, initialised
 * and generated, and a shop is generated if the class has talent shops. Purchases, refunds and
 * rerolls go through RunManager's character sheet first, then raise the matching event. Placement
 * checks compare a candidate position with talents already held in TalentListsByRarity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;


public class TalentEvent : UnityEvent<Talent> {}

public class TalentManager : Manager
{
    /// <summary>
    /// NonSerialized keeps Unity from serializing these events, so each one is the instance created
    /// by its initializer.
    /// </summary>
    [NonSerialized] public UnityEvent OnTalentsRefreshed = new UnityEvent();
    [NonSerialized] public TalentEvent OnTalentAdded = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentPurchased = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentRefunded = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentRemoved = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentProcced = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentSpecialRevealed = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentRevealed = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentRerolled = new TalentEvent();
    [NonSerialized] public TalentEvent OnTalentLearnt = new TalentEvent();
    [NonSerialized] public UnityEvent OnTalentTreeCleared = new UnityEvent();
    [NonSerialized] public UnityEvent OnTalentTreeRegenerated = new UnityEvent();
    public UnityEvent<TalentStructure> OnTalentStructureCreated = new UnityEvent<TalentStructure>();

    public Type AbilityGainTalentType = typeof(AbilityGainTalent);
    public Type TalentPackageDiscoveryTalentType = typeof(DiscoverTalentPackageTalent);
    public Type ClanVisitTalentType = typeof(VisitClanTalent);

    public List<Vector2> InvalidTalentPositions = new List<Vector2>();
    /// <summary>
    /// Keyed by exact Vector2 values. RemoveTalent removes by talent.Position, so a talent's
    /// position must not change while it is in this map.
    /// </summary>
    public Dictionary<Vector2, Talent> TalentsByPosition = new Dictionary<Vector2, Talent>();
    public Dictionary<int, Talent> TalentsByIndex = new Dictionary<int, Talent>();
    public Dictionary<TalentRarity, List<Talent>> TalentListsByRarity = new Dictionary<TalentRarity, List<Talent>>();
    public List<Talent> AbilityTalents = new List<Talent>();
    public List<Talent> RevealedTalents = new List<Talent>();
    public List<string> UniqueShopTalents = new List<string>();

    public float BlankTalentChance;
    public float MysteryTalentChance;
    public bool CanManuallyProgressFromTalentTree = true;
    public const float BASE_MAX_TALENT_SHOWN_DISTANCE = 708f;
    public const float MIN_DISTANCE_BETWEEN_EPIC_TALENTS = 1770f;
    public const float MIN_DISTANCE_BETWEEN_TALENT_PACKAGES_TALENTS = 2655f;
    public const float MIN_DISTANCE_BETWEEN_LEGENDARY_TALENTS = 4425f;
    RunManager runManager;
    InputManager inputManager;
    MasteryManager masteryManager;

    public bool Initialised => CurrentTalentStructure != null && CurrentTalentStructure.Initialised;
    public bool TalentHelperViewEnabled => inputManager.GetHidePurchasedTalentsPressed();
    /// <summary>
    /// A TalentViewDistanceBonusRatio of 0.25, for example, gives 708 × 1.25 = 885; the special
    /// range below is a fixed 354.
    /// </summary>
    public float MaxTalentShownDistance => BASE_MAX_TALENT_SHOWN_DISTANCE * (1 + runManager.CharacterSheet.TalentViewDistanceBonusRatio);
    public float MaxTalentSpecialShownDistance => BASE_MAX_TALENT_SHOWN_DISTANCE * 0.5f;
    public List<Talent> PurchasedTalents => runManager.CharacterSheet.PurchasedTalents;
    public List<Talent> PurchasedTalentsThisTree => runManager.CharacterSheet.PurchasedTalentsThisTree;

    public TalentStructure CurrentTalentStructure;
    [NonSerialized] public Type TestingLegendaryType;
    [NonSerialized] public Type TestingEpicType;
    [NonSerialized] public Type TestingAbilityType;
    [NonSerialized] public Type TestingRareType;
    [NonSerialized] public bool TestingMythic;
    public Type DefaultTalentTypeOverride;
    public bool ForceDisallowTalentPurchasing = false;

    public Talent GetCurrentlyHoveredTalent()
    {
        return Manager.Get<UIManager>().GetPanel<TalentPanel>().GetTalentTooltipPanel().CurrentlyHoveredTalent;
    }

    public bool GetTalentIsPurchased(Talent talent)
    {
        // Checks membership in the whole-run purchased list, not only this tree's purchases.
        return runManager.CharacterSheet.PurchasedTalents.Contains(talent);
    }

    protected override void Awake()
    {
        base.Awake();
        this.runManager = Manager.Get<RunManager>();
        this.inputManager = Manager.Get<InputManager>();
        this.masteryManager = Manager.Get<MasteryManager>();
        // The managers are fetched before subscribing, because OnMasteryApplied reads runManager.
        this.masteryManager.OnMasteryApplied.AddListener(OnMasteryApplied);
    }

    public void MarkTalentRevealed(Talent talent)
	{
        // The event fires before the talent is added, so listeners see RevealedTalents without it.
        // A repeated call adds the talent again.
        OnTalentRevealed.Invoke(talent);
        RevealedTalents.Add(talent);
    }

    private void OnMasteryApplied()
    {
        CurrentTalentStructure = CreateTalentStructure();
        // The created event fires before Initialise and Generate, so listeners receive the new
        // structure before it has any talents.
        OnTalentStructureCreated.Invoke(CurrentTalentStructure);
        CurrentTalentStructure.Initialise();
        CurrentTalentStructure.Generate();
        OnTalentsRefreshed.Invoke();

        if (this.runManager.CharacterClass.HasTalentShops)
        {
            this.runManager.GenerateNewShop();
        }
    }

    public void RegenerateCurrentTalentStructure()
    {
        // Requires a structure already created by OnMasteryApplied. The lookup maps and this
        // tree's purchases are emptied, then the default talent type is set to ExitPortalTalent
        // before Generate runs, and the new default talent is focused.
        this.TalentsByIndex.Clear();
        this.TalentsByPosition.Clear();
        this.TalentListsByRarity.Clear();
        this.runManager.CharacterSheet.PurchasedTalentsThisTree.Clear();

        this.OnTalentTreeCleared.Invoke();
        this.CurrentTalentStructure.DefaultTalentType = typeof(ExitPortalTalent);
        this.CurrentTalentStructure.Generate();
        this.CurrentTalentStructure.DefaultTalent.TryFocus(-1f, true, true, true);
        this.OnTalentTreeRegenerated.Invoke();
    }

    public Talent GetTalentByIndex(int index)
    {
        Talent talent = null;
        // Returns null when no talent has that index.
        TalentsByIndex.TryGetValue(index, out talent);
        return talent;
    }

    public List<Talent> GetAllTalentsOfRarity(TalentRarity rarity)
    {
        // Creates an empty list on first request, so callers always receive a list and the map
        // then holds an entry for that rarity.
        if (!TalentListsByRarity.ContainsKey(rarity))
        {
            TalentListsByRarity.Add(rarity, new List<Talent>());
        }

        return TalentListsByRarity[rarity];
    }

    private TalentStructure CreateTalentStructure()
    {
        return (TalentStructure)Activator.CreateInstance(this.runManager.CharacterClass.TalentStructureType);
    }

    public bool CanPlaceEpicTalentInPosition(Vector2 position)
    {
        List<Talent> allEpicTalents = this.GetAllTalentsOfRarity(TalentRarity.Epic);
        // Distances are compared squared to avoid a square root: any epic within 1770 units (1770²
        // = 3,132,900) blocks the position.
        return !allEpicTalents.Exists((t) => { return Vector2.SqrMagnitude(t.Position - position) < MIN_DISTANCE_BETWEEN_EPIC_TALENTS * MIN_DISTANCE_BETWEEN_EPIC_TALENTS; });
    }

    public bool CanPlaceLegendaryTalentInPosition(Vector2 position)
    {
        List<Talent> allLegendaryTalents = GetAllTalentsOfRarity(TalentRarity.Legendary);
        // A higher modifier shrinks the spacing: a modifier of 1.5 gives 4425 / 1.5 = 2950 units.
        // A modifier of zero gives infinity, so any existing legendary blocks the position.
        float distance_between_legendary_talents = MIN_DISTANCE_BETWEEN_LEGENDARY_TALENTS / runManager.CharacterSheet.LegendaryTalentProbabilityModifier;

        return !allLegendaryTalents.Exists((t) => { return Vector2.SqrMagnitude(t.Position - position) < distance_between_legendary_talents * distance_between_legendary_talents; });
    }

    public bool CanPlaceMythicTalentInPosition(Vector2 position)
    {
        // Mythic placement checks legendary talents. It needs at least one legendary on the tree
        // and none closer than 4425 / 2 = 2212.5 units, so with no legendaries it returns false.
        List<Talent> allLegendaryTalents = GetAllTalentsOfRarity(TalentRarity.Legendary);
        float distance_between_legendary_talents = MIN_DISTANCE_BETWEEN_LEGENDARY_TALENTS / 2;

        return allLegendaryTalents.Count > 0 && !allLegendaryTalents.Exists((t) => { return Vector2.SqrMagnitude(t.Position - position) < distance_between_legendary_talents * distance_between_legendary_talents; });
    }

    public bool CanPlaceTalentPackageDiscoveryInPosition(Vector2 position)
    {
        List<Talent> all_package_discovery_talents = this.GetAllTalentsOfRarity(TalentRarity.TalentPackage);
        return !all_package_discovery_talents.Exists((t) => { return Vector2.SqrMagnitude(t.Position - position) < MIN_DISTANCE_BETWEEN_TALENT_PACKAGES_TALENTS * MIN_DISTANCE_BETWEEN_TALENT_PACKAGES_TALENTS; });
    }

    public bool TryPurchaseTalent(Talent talent)
    {
        // The forced block takes precedence over points and the talent's own purchase check.
        if (ForceDisallowTalentPurchasing)
		{
            return false;
        }

        if (this.runManager.HasTalentPointsForTalent(talent) && talent.CanBePurchased)
        {
            this.PurchaseTalent(talent);
            return true;
        }

        return false;
    }

    public void PurchaseTalent(Talent talent)
    {
        this.runManager.AddTalent(talent);
        this.OnTalentPurchased.Invoke(talent);
    }

    public void RefundTalent(Talent talent)
    {
        // Only purchased talents can be refunded; otherwise an error is logged and no event fires.
        // The talent stays in the tree either way.
        if (!GetTalentIsPurchased(talent))
        {
            Debug.LogError("Trying to refund a talent that isn't purchased");
            return;
        }
        this.runManager.RemoveTalent(talent);
        this.OnTalentRefunded.Invoke(talent);
    }

    private void RemoveTalent(Talent talent)
    {
        // Clears the talent from the position map and the revealed list but not from
        // TalentListsByRarity; RerollTalent does that before calling here.
        talent.Destroy();
        this.TalentsByPosition.Remove(talent.Position);
        this.OnTalentRemoved.Invoke(talent);
        RevealedTalents.Remove(talent);
    }

    public Talent RerollTalent(Talent talent, string target_replacement, TalentRarity rarity_replacement, string ability_reference = "")
    {
        // The indexer throws if no list exists for the old rarity. The old talent leaves the
        // rarity list and position map before AddReplacementTalent, so its position is free for
        // the replacement.
        this.TalentListsByRarity[talent.Rarity].Remove(talent);
        this.RemoveTalent(talent);

        Talent added_replacement = this.CurrentTalentStructure.AddReplacementTalent(talent, target_replacement, rarity_replacement, ability_reference);

        // Connections are copied from the old talent before RemoveAllConnections clears them
        // below.
        for (int i = 0; i < talent.Connections.Count; i++)
        {
            added_replacement.ConnectToTalent(talent.Connections[i]);
        }

        // This sets the t piece to the same rotation as the prior talent
        added_replacement.TPieceConnectionPairIndices = talent.TPieceConnectionPairIndices;

        added_replacement.ClosestRevealedTalent = talent.ClosestRevealedTalent;
        added_replacement.IsManuallyRevealed = talent.IsManuallyRevealed;

        talent.RemoveAllConnections();

        // A purchased talent stays purchased: the character sheet swaps the old talent for the
        // replacement, and the purchase event fires for the replacement.
        if (runManager.CharacterSheet.PurchasedTalents.Contains(talent))
        {
            this.runManager.RemoveTalent(talent);
            this.runManager.AddTalent(added_replacement);
            this.OnTalentPurchased.Invoke(added_replacement);
        }

        this.OnTalentsRefreshed.Invoke();

        // The reroll counter and OnTalentRerolled refer to the old talent. The ability-cap flag is
        // reset only after listeners have run, so they can still read it.
        talent.SuccessfulRerolls++;
        this.OnTalentRerolled.Invoke(talent);
        talent.MostRecentRerollWasFromAbilityCap = false;

        return added_replacement;
    }

    public void RerollAllCommonTalentsIntoRareTalents(Vector2 center_point, float distance_allowed)
    {
        List<Talent> purchased_talents = runManager.CharacterSheet.PurchasedTalents;

        Func<Talent, bool> same_area_filter = t =>
        {
            if (!t.GetIsShown())
                return false;

            if (t.Rarity != TalentRarity.Common)
                return false;

            if (t.IsAbilityTalent)
                return false;

            if (purchased_talents.Contains(t))
                return false;

            if (Vector2.Distance(t.Position, center_point) > distance_allowed)
                return false;

            return true;
        };

        // ToArray takes a snapshot, because rerolling removes entries from TalentsByPosition and
        // the map cannot change while Where enumerates it. Talents exactly distance_allowed away
        // are included.
        Talent[] target_talents = this.TalentsByPosition.Values.Where(same_area_filter).ToArray();

        // Reroll the tiles
        for (int i = 0; i < target_talents.Length; i++)
        {
            target_talents[i].RerollTalent("", TalentRarity.Rare, "");
            target_talents[i].SetManuallyRevealed();
        }
    }
}
