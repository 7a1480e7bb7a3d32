/*
 * Models one node of a talent tree: its position, its links to neighbouring nodes, its
 * rarity-based cost and colour, and the localized text and icons shown for it. Initialise
 * registers the node under an index with the talent manager and listens for game-state changes; on
 * entering gameplay it fetches the run managers and subscribes to talent-manager events. Those
 * handlers track the nearest purchased and nearest special-revealed nodes, which drive GetIsShown,
 * and run a bounded breadth search that marks special nodes as revealed. Destroy or a change of
 * game state detaches the handlers, and the handlers also detach themselves once the node is
 * purchased, revealed, or removed from the index.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public abstract class Talent
{
    /// <summary>
    /// Key under which SetIndex registers this talent in talentManager.TalentsByIndex; the T-piece
    /// pair indices and Destroy use the same key.
    /// </summary>
    public int Index;

    public Direction PrimaryConnectionDirection;
    public TilePlacement OwningTilePlacement;
    /// <summary>
    /// When set, CanAddConnectionInDirection returns false for every direction.
    /// </summary>
    public bool ReconnectionDisallowed;

    // Talent considers itself a lone talent or does the talent it's connected to consider it a lone talent
    public bool IsLoneTalent;

    // Means a talent belongs to the shop or the crafting module
    public bool IsShopOrCraftingTalent;

    public bool IsManuallyRevealed;

    public bool MostRecentRerollWasFromAbilityCap;

    public bool ForceStubDirty;

    /// <summary>
    /// Lazily filled by StatusEffectsToDisplay on the first call that is not a hidden mystery
    /// talent; after that the same list is returned without calling GetStatusEffectsToDisplay
    /// again.
    /// </summary>
    private List<StatusEffect> cachedStatusEffects;
    /// <summary>
    /// Lazily filled by GameplayElementsToDisplay in the same way as cachedStatusEffects.
    /// </summary>
    private List<GameplayElement> cachedGameplayElements;

    public int SuccessfulRerolls;
    public bool MarkedForDebugging;

    /// <summary>
    /// Set by Destroy once listeners are removed and the index entry is gone.
    /// </summary>
    public bool Destroyed;

    public bool ForcePurchased;

    private const int COMMON_BASE_COST = 1; 
    private const int RARE_BASE_COST = 1; 
    private const int EPIC_BASE_COST = 2; 
    private const int ABILITY_BASE_COST = 2; 
    private const int LEGENDARY_BASE_COST = 3; 
    private const int MYTHIC_BASE_COST = 5; 

    private const int TALENT_PACKAGE_BASE_COST = 0;
    private const int PORTAL_BASE_COST = 3;

    protected RunManager runManager;
    protected LevelManager levelManager;
    protected TalentManager talentManager;
    protected ResourcesManager resourcesManager;
    protected GameEventsManager qn;
    /// <summary>
    /// Along with the other manager references, these fields stay null until InitialiseForGameState
    /// runs while the active game state is InGame, so members that read them need a prior in-game
    /// initialisation.
    /// </summary>
    protected CombatManager combatManager;
    protected GameFlowManager gameFlowManager;

    public abstract string ReferenceName { get; }
    public abstract string Description { get; }
    public abstract TalentRarity Rarity { get; }
    public abstract void Equip();

    public Vector2 Position;
    public Talent ClosestRevealedTalent;
    public Talent ClosestSpecialRevealedTalent;
    /// <summary>
    /// Side length of the square returned by GetBounds, centred on Position.
    /// </summary>
    private const float TALENT_SIZE = 50;

    public List<(int, int)> TPieceConnectionPairIndices = new List<(int, int)>();
    /// <summary>
    /// Resolves each stored index pair to talents through talentManager.GetTalentByIndex, keeping
    /// the order of TPieceConnectionPairIndices; the result is built fresh on every call.
    /// </summary>
    public List<(Talent, Talent)> GetTPieceConnectionPairs()
    {
        List<(Talent, Talent)> tPieceConnectionPairs = new List<(Talent, Talent)>();
        for(int i = 0; i < TPieceConnectionPairIndices.Count; i++) 
        {
            (int, int) pair = TPieceConnectionPairIndices[i];
            (Talent, Talent) convertedPair = (talentManager.GetTalentByIndex(pair.Item1), talentManager.GetTalentByIndex(pair.Item2));
            tPieceConnectionPairs.Add(convertedPair);
        }
        return tPieceConnectionPairs;
    }

    /// <summary>
    /// Returns whether the two given talents lie on a shared horizontal or vertical line, using
    /// TalentsShareAnAxis and discarding the axis flag; this instance's own position plays no part.
    /// </summary>
    public bool TalentIsLoneTalent(Talent to_a, Talent to_b) {
        bool off_axis;
        return TalentsShareAnAxis(to_a, to_b, out off_axis);
    }


    /// <summary>
    /// Checks equal y first, so two talents at the same position report a shared axis with
    /// off_axis_is_x false. Example: (0,100) and (0,300) share x, giving true with off_axis_is_x
    /// true; (10,20) and (30,40) share neither, giving false.
    /// </summary>
    public static bool TalentsShareAnAxis(Talent a, Talent b, out bool off_axis_is_x) {
        if(a.Position.y == b.Position.y) {
            off_axis_is_x = false;
            return true;
        }

        if(a.Position.x == b.Position.x) {
            off_axis_is_x = true;
            return true;
        }
        off_axis_is_x = false;
        return false;
    }

    public bool IsMysteryTalent;

    public virtual float HoverRadius => -1;
    /// <summary>
    /// Lower bound on Position.y; InitialiseForGameState rerolls the talent as Common when it sits
    /// below this value.
    /// </summary>
    public virtual float MinimumHeight => -10000;
    public virtual float OnPurchaseRadiusExpandTime => -1;


    public virtual bool ShowSynergyDescription => false;
    public virtual bool HasIcon => true;

    public virtual bool CanBeMysteryTalent => true;

    public virtual Type ChallengeCompleteUnlockRequirement { get; }
    public virtual bool RequiresClassLevelUnlock => false;

    /// <summary>
    /// Unlocked when neither a challenge nor a class-level unlock is required. A class-level
    /// requirement takes precedence and checks whether this type's name is in the previously
    /// selected class's unlock list; otherwise the named challenge must be completed, and a
    /// challenge that cannot be found is logged and treated as unlocked.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            if(ChallengeCompleteUnlockRequirement == null && !RequiresClassLevelUnlock)
            {
                return true;
            }

            if(RequiresClassLevelUnlock)
            {
                PlayerClass playerClass = SaveManager.GetPreviouslySelectedClass();
                return playerClass.ClassData.GetClassLevelTalentUnlocks(playerClass, true).Contains(this.GetType().Name);
            }

            string challengeName = ChallengeCompleteUnlockRequirement.ToString();
            ChallengeData challengeData = Manager.Get<ChallengeManager>().GetChallengeData(challengeName);
            if(challengeData == null)
            {
                Debug.LogError("Unable to find challenge: " + challengeName);
                return true;
            }
            return challengeData.IsCompleted;
        }
    }


    public bool HasSpecialConnectivityToPurchasedTalent;

    /// <summary>
    /// Number of breadth-search rings RefreshSpecialConnectivity walks outward from a newly
    /// purchased talent before giving up.
    /// </summary>
    private const int REQUIRED_CONNECTIVITY_FOR_SPECIAL_REVEAL = 10;

    /// <summary>
    /// A mystery talent that is not purchased, or that is not in a run, gets the shared static
    /// empty list instead of its real effects, and that result is not cached, so its effects show
    /// once it is purchased.
    /// </summary>
    public List<StatusEffect> StatusEffectsToDisplay()
    {
        if(IsMysteryTalent) {
            if(runManager == null || !Purchased) {
                return emptyStatusEffectList;
            }
        }

        if(cachedStatusEffects == null) {
            cachedStatusEffects = GetStatusEffectsToDisplay();
        }
        return cachedStatusEffects;
    }

    public List<GameplayElement> GameplayElementsToDisplay()
    {
        if(IsMysteryTalent) {
            if(runManager == null || !Purchased) {
                return emptyGameplayElementList;
            }
        }

        if(cachedGameplayElements == null) {
            cachedGameplayElements = GetGameplayElementsToDisplay();
        }
        return cachedGameplayElements;
    }

    /// <summary>
    /// Builds (name, description) pairs: every status effect first, then every gameplay element,
    /// choosing the synergy or object description by ShowSynergyDescription. In Waves mode each
    /// occurrence of "Night" in an element description becomes "Wave".
    /// </summary>
    public List<(string, string)> GetAdditionalInfoDescriptors()
    {
        List<StatusEffect> statusEffectsToDisplay = StatusEffectsToDisplay();
        List<GameplayElement> gameplayElementsToDisplay = GameplayElementsToDisplay();

        List<(string, string)> descriptors = new List<(string, string)>();
        for(int i = 0; i < statusEffectsToDisplay.Count; i++) {
            StatusEffect statusEffect = statusEffectsToDisplay[i];
            descriptors.Add((statusEffect.Name, statusEffect.Description));
        }

        for(int i = 0; i < gameplayElementsToDisplay.Count; i++) {
            GameplayElement gameplayElement = gameplayElementsToDisplay[i];
            string description = ShowSynergyDescription ? gameplayElement.TalentSynergyDescription : gameplayElement.TalentObjectDescription;
            if(SaveManager.GetPreviouslySelectedGameMode() == GameMode.Waves) {
                description = description.Replace("Night", "Wave");
            }
            descriptors.Add((gameplayElement.Name, description));
        }

        return descriptors;
    }

    /// <summary>
    /// Looks the count up in the run's character sheet by TalentID; a talent that was never counted
    /// gives 0 rather than a missing-key exception.
    /// </summary>
    public int GetTalentCountOfThisTalent()
    {
        if(!runManager.CharacterSheet.TalentCountByTalentID.ContainsKey(TalentID)) {
            return 0;
        }
        return runManager.CharacterSheet.TalentCountByTalentID[TalentID];
    }
    /// <summary>
    /// Returns true is there are no talents extending out that way
    /// </summary>
    public bool CanAddConnectionInDirection(Vector2 direction) {
        if(ReconnectionDisallowed) {
            return false;
        }

        for(int i = 0; i < Connections.Count; i++) {
            Vector2 difference = Connections[i].Position - Position;
            if(direction.x > 0 && difference.x > 0) {
                return false;
            } else if(direction.x < 0 && difference.x < 0) {
                return false;
            } else if(direction.y > 0 && difference.y > 0) {
                return false;
            } else if(direction.y < 0 && difference.y < 0) {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Picks the connection whose offset matches the direction's signs on both axes (strength 2).
    /// When single_axis_suitable is set and no full match has been found yet, a connection matching
    /// a non-zero direction component on that axis alone is taken as strength 1. Later connections
    /// overwrite earlier ones of equal strength, and any full match beats a single-axis one.
    /// Example: direction (1,0) and a neighbour at (50,50): x matches, y fails (0 against 50), so
    /// it is returned only when single_axis_suitable is true.
    /// </summary>
    public Talent GetConnectionInDirection(Vector2 direction, bool single_axis_suitable) {
        Talent foundTalent = null;
        int matchStrength = 0; //0 = None, 1 = single axis, 2 = multi axis
        for(int i =0; i < Connections.Count; i++) {
            Vector2 difference = Connections[i].Position - Position;
            bool xCorrect = DirectionalValuesAreMatching(direction.x, difference.x);
            bool yCorrect = DirectionalValuesAreMatching(direction.y, difference.y);

            if(xCorrect && yCorrect) {
                foundTalent = Connections[i];
                matchStrength = 2;
            }

            /// only bother checking if were still on a single axis match
            if(single_axis_suitable && matchStrength < 2) {

                if(Mathf.Abs(direction.x) > 0 && xCorrect) {
                    foundTalent = Connections[i];
                    matchStrength = 1;
                }
                if(Mathf.Abs(direction.y) > 0 && yCorrect) {
                    foundTalent = Connections[i];
                    matchStrength = 1;
                }
            }
        }
        return foundTalent;
    }

    /// <summary>
    /// A zero component matches only another zero, and non-zero values match when their signs
    /// agree; so (0,0) gives true, (0,5) false, (-3,-8) true and (2,-1) false.
    /// </summary>
    private bool DirectionalValuesAreMatching(float a, float b) {
        /// both zero, happens if you pass two directions that only match on a single axis
        if(a == 0 && b == 0) {
            return true;
        }

        if(a == 0 || b == 0) {
            return false;
        }

        if(Mathf.Sign(a) != Mathf.Sign(b)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads ClosestRevealedTalent.Position directly, so ClosestRevealedTalent must have been set
    /// first; positions are widened to Vector3 with z = 0.
    /// </summary>
    public float CurrentDistanceFromRevealedTalent => Vector3.Distance(ClosestRevealedTalent.Position, Position);
    /// <summary>
    /// With no special-revealed talent known, reports 999999 instead of a distance.
    /// </summary>
    public float CurrentDistanceFromSpecialRevealedTalent => ClosestSpecialRevealedTalent == null ? 999999 : Vector3.Distance(ClosestSpecialRevealedTalent.Position, Position);

    protected virtual List<StatusEffect> GetStatusEffectsToDisplay()
    {
        return new List<StatusEffect>();
    }
    protected virtual List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement>();
    }

    /// <summary>
    /// Each read of the default implementation creates a new empty list; Initialise copies the
    /// result into Tags.
    /// </summary>
    public virtual List<string> BaseTags => new List<string>();
    public List<string> Tags = new List<string>();

    public List<Talent> Connections = new List<Talent>();

    public bool IsEpic => Rarity == TalentRarity.Epic;
    public bool IsLegendary => Rarity == TalentRarity.Legendary;
    public bool IsMythic => Rarity == TalentRarity.Mythic;
    public bool IsRare => Rarity == TalentRarity.Rare;
    public bool IsTalentPackage => Rarity == TalentRarity.TalentPackage;
    public bool IsPortal => Rarity == TalentRarity.Portal;
    public bool IsClan => Rarity == TalentRarity.Clan;
    /// <summary>
    /// False outside a run (no runManager); otherwise membership of this exact instance in the
    /// character sheet's purchased list for the current tree.
    /// </summary>
    public bool Purchased => runManager != null && runManager.CharacterSheet.PurchasedTalentsThisTree.Contains(this);
    /// <summary>
    /// Shop and crafting talents are never purchasable. Otherwise a run must be active and not
    /// over, and the talent must be reachable: a purchased neighbour, or the Crescent Leap flag or
    /// general cheats, which bypass the neighbour rule. Only then does the remaining talent-point
    /// balance have to cover Cost.
    /// </summary>
    public virtual bool CanBePurchased
    {
        get
        {
            if(IsShopOrCraftingTalent)
            {
                return false;
            }

            if(runManager != null && levelManager.CurrentLevelPhase != LevelPhase.RunOver) 
            {
                if(runManager.CharacterSheet.HasCrescentLeap || 
                    CheatsManager.GeneralCheatsActive || 
                    Connections.Exists((Talent c) => { return c.Purchased; })) 
                {
                    return runManager.TalentPointsRemaining >= Cost;
                }
            } 
            return false;
        }
    }
    public virtual bool HasEnhancement
    {
        get
        {
            // True when the localization table has an enhancement entry for this talent's
            // localisation reference.
            return Manager.Get<LocalizationManager>().HasLocalizedEntry($"Talent-{LocalisationReference}-Enhancement");
        }
    }

    public virtual string Enhancement
    {
        get
        {
            return Manager.Get<LocalizationManager>().GetLocalizedValue($"Talent-{LocalisationReference}-Enhancement");
        }
    }

    /// <summary>
    /// The concrete type name with every "Talent" substring removed; a type named FireTalent gives
    /// "Fire", used to build keys such as "Talent-Fire-Name".
    /// </summary>
    protected virtual string LocalisationReference => this.GetType().Name.Replace("Talent", "");

    public virtual string DisplayName
    {
        get
        {
            return Manager.Get<LocalizationManager>().GetLocalizedValue($"Talent-{LocalisationReference}-Name");
        }
    }

    /// <summary>
    /// Ability talents ignore rarity and cost 2 plus the non-common increase. Other rarities add
    /// their base to the character sheet's increases, and a rarity not in the switch keeps the base
    /// of 1. The sum is scaled by the cost multiplier and rounded with Mathf.RoundToInt. Example:
    /// Rare with non-common increase 1, rare increase 1 and multiplier 1.2 gives (1+1+1)*1.2 = 3.6,
    /// which rounds to 4.
    /// </summary>
    public static int GetCost(bool is_ability, TalentRarity rarity = TalentRarity.Common) {
        RunManager runManager = Manager.Get<RunManager>();

        int baseCost = 1;

        int nonCommonCostIncrease = runManager.CharacterSheet.NonCommonTalentCostIncrease;
        float multiplier = runManager.CharacterSheet.TalentCostMultiplier;

        if (is_ability) {
            baseCost = 2 + nonCommonCostIncrease;
        } else {
            switch (rarity) {
                case TalentRarity.Common:
                    baseCost = 1 + runManager.CharacterSheet.CommonTalentCostIncrease;
                    break;
                case TalentRarity.Rare:
                    baseCost = 1 + nonCommonCostIncrease + runManager.CharacterSheet.RareTalentCostIncrease;
                    break;
                case TalentRarity.Epic:
                    baseCost = 2 + nonCommonCostIncrease;
                    break;
                case TalentRarity.Legendary:
                    baseCost = 3 + nonCommonCostIncrease;
                    break;
                case TalentRarity.TalentPackage:
                    baseCost = nonCommonCostIncrease;
                    break;
                case TalentRarity.Portal:
                    baseCost = 3 + nonCommonCostIncrease;
                    break;
                case TalentRarity.Clan:
                    baseCost = nonCommonCostIncrease;
                    break;
                case TalentRarity.Mythic:
                    baseCost = 5 + nonCommonCostIncrease;
                    break;
            }
        }

        return Mathf.RoundToInt(baseCost * multiplier);     
    }

    public virtual int Cost => GetCost(IsAbilityTalent, Rarity);

    public static int Next_Index;
    /// <summary>
    /// Uses Type.ToString, which includes any namespace, unlike LocalisationReference, which uses
    /// the bare type name; "Talent" substrings are then removed.
    /// </summary>
    public virtual string TalentID => this.GetType().ToString().Replace("Talent", "");

    /// <summary>
    /// Shared by all instances and returned to callers for hidden mystery talents, so anything
    /// added to them would show for every such talent.
    /// </summary>
    static List<StatusEffect> emptyStatusEffectList = new List<StatusEffect>();
    static List<GameplayElement> emptyGameplayElementList = new List<GameplayElement>();

    /// <summary>
    /// Hidden mystery talents show the generic mystery icon; all others use BaseIcon.
    /// </summary>
    public virtual Sprite DisplayIcon
    {
        get
        {
            if(DisplayAsMysteryTalent) {
                return resourcesManager.GetTalentIcon("MysteryTalent");
            }
            return BaseIcon;
        }
    }

    /// <summary>
    /// Only ultimate-ability talents and Legendary or Mythic talents have an animated icon;
    /// everything else gets null. Ability talents are cast to AbilityGainTalent and looked up by
    /// the ability's icon reference, while Legendary and Mythic ones are looked up by TalentID.
    /// </summary>
    public virtual Sprite[] DisplayAnimation
    {
        get
        {
            bool is_ability_talent = IsAbilityTalent;
            if(!is_ability_talent && Rarity != TalentRarity.Legendary && Rarity != TalentRarity.Mythic)
            {
                return null;
            }
            else if(is_ability_talent)
            {
                Ability ability_to_gain = ((AbilityGainTalent)this).AbilityToGain;
                if(ability_to_gain == null || !ability_to_gain.IsUltimateAbility)
                {
                    return null;
                }
                return resourcesManager.GetAnimatedTalentIcon(ability_to_gain.IconReference);
            }
            else
            {
                return resourcesManager.GetAnimatedTalentIcon(TalentID);
            }
        }
    }

    /// <summary>
    /// Fetches the resources manager on demand, so icons can be read before any in-game
    /// initialisation.
    /// </summary>
    public virtual Sprite BaseIcon
    {
        get
        {
            if(resourcesManager == null)
            {
                resourcesManager = Manager.Get<ResourcesManager>();
            }
            return resourcesManager.GetTalentIcon(TalentID);
        }
    }

    public virtual void Unequip()
    {
    }

    public static Color RareTintColor
    {
        get
        {
            return new Color(0.3604f, 0.6149f, 0.8584f, 1);
        }
    }

    public static Color DebuggingTintColor
    {
        get
        {
            return Color.red;
        }
    }

    public static Color EpicTintColor
    {
        get
        {
            return new Color(0.77f, 0.42f, 0.86f, 1);
        }
    }
    public static Color LegendaryTintColor
    {
        get
        {
            return new Color(0.86f, 0.69f, 0.42f, 1);
        }
    }
    public static Color MythicTintColor
    {
        get
        {
            return new Color(1, 0.42f, 0.28f, 1);
        }
    }
    public static Color CommonTintColor
    {
        get
        {
            return Color.white;
        }
    }
    public static Color AbilityTintColor
    {
        get
        {
            return new Color(0.62f, 1, 0.62f);
        }
    }
    public static Color PortalTintColor
    {
        get
        {
            return new Color(0.62f, 1, 0.62f);
        }
    }
    public static Color TalentPackageTintColor
    {
        get
        {
            return new Color(0.15f, 0.71f, 0.88f);
        }
    }

    public static Color ClanTintColor
    {
        get
        {
            return new Color(0.87f, 0.5f, 0.36f);
        }
    }

    public static Color BlankTintColor
    {
        get
        {
            return new Color(0.5f, 0.5f, 0.43f, 0.5f);
        }
    }


    public static Color UltimateAbilityTintColor
    {
        get
        {
            return new Color(0.81f, 0.73f, 0.98f, 1);
        }
    }

    public bool IsAbilityTalent => this is AbilityGainTalent;
    public bool IsBlankTalent => this is BlankTalent;

    /// <summary>
    /// Outside a run the mystery flag alone decides; inside a run a mystery talent is revealed once
    /// purchased.
    /// </summary>
    public bool DisplayAsMysteryTalent {
        get {
            if(runManager == null) {
                return IsMysteryTalent;
            }
            return IsMysteryTalent && !Purchased;
        }
    }

    /// <summary>
    /// Only usable after in-game initialisation, since runManager is null before that.
    /// </summary>
    protected PlayerUnit playerUnit => runManager.PlayerInstance;

    /// <summary>
    /// Type name plus index, so two instances of the same talent type get distinct names.
    /// </summary>
    public string GetIndexedName()
    {
        return this.GetType().Name + Index.ToString();
    }

    /// <summary>
    /// Checked in priority order: ultimate ability, then any ability, then rarity; a rarity not
    /// listed falls back to the common colour.
    /// </summary>
    public static Color GetTalentColor(bool is_ability, TalentRarity rarity = TalentRarity.Common, bool is_ultimate_ability = false)
    {
        if(is_ultimate_ability)
        {
            return UltimateAbilityTintColor;
        }
        if(is_ability)
        {
            return AbilityTintColor;
        }
        switch(rarity)
        {
            case TalentRarity.Common:
                return CommonTintColor;
            case TalentRarity.Rare:
                return RareTintColor;
            case TalentRarity.Epic:
                return EpicTintColor;
            case TalentRarity.Legendary:
                return LegendaryTintColor;
            case TalentRarity.TalentPackage:
                return TalentPackageTintColor;
            case TalentRarity.Portal:
                return PortalTintColor;
            case TalentRarity.Clan:
                return ClanTintColor;
            case TalentRarity.Mythic:
                return MythicTintColor;
        }
        return CommonTintColor;
    }


    /// <summary>
    /// Legendary talents get a small leftward offset, talent packages none, and all other talents a
    /// downward offset.
    /// </summary>
    public Vector2 GetShadowOffset
    {
        get
        {
            if(IsLegendary)
            {
                return Vector2.left * 0.5f;
            }
            else if(IsTalentPackage)
            {
                return Vector2.zero;
            }
            return 2.6f * Vector2.down;
        }
    }

    /// <summary>
    /// The debugging colour overrides everything. An ability talent counts as ultimate only when
    /// its AbilityToGain is set and marked ultimate.
    /// </summary>
    public Color TintColor
    {
        get
        {
            if(MarkedForDebugging)
            {
                return DebuggingTintColor;
            }
            bool isAbility = IsAbilityTalent;
            bool isUltimate = false;
            if(isAbility)
            {
                AbilityGainTalent abilityTalent = (AbilityGainTalent)this;
                if(abilityTalent.AbilityToGain != null && abilityTalent.AbilityToGain.IsUltimateAbility)
                {
                    isUltimate = true;
                }
            }
            return GetTalentColor(IsAbilityTalent, Rarity, isUltimate);
        }
    }

    public string GetDisplayName()
    {
        if(DisplayAsMysteryTalent && runManager != null) {
            return Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-MysteryTalent-Name");
        }
        return DisplayName;
    }

    /// <summary>
    /// Hidden mystery talents in a run get the generic mystery text. Non-English languages are
    /// built from localization entries by GetLocalizedDescription, while English uses the
    /// Description property, with "Night" replaced by "Wave" in Waves mode.
    /// </summary>
    public string GetDisplayDescription()
    {
        LocalizationManager localizationManager = Manager.Get<LocalizationManager>();
        if(DisplayAsMysteryTalent && runManager != null) {
            return localizationManager.GetLocalizedValue("Talent-MysteryTalent-Description");
        }

        if(localizationManager.GetLanguage() != Language.EN)
        {
            return GetLocalizedDescription();
        }
        string description = Description;
        if(SaveManager.GetPreviouslySelectedGameMode() == GameMode.Waves) {
            description = description.Replace("Night", "Wave");
        }
        return description;
    }

    protected virtual bool PrefixActive()
    {
        return false;
    }

    protected virtual bool SuffixActive()
    {
        return false;
    }

    /// <summary>
    /// Concatenates an optional prefix entry, the description entry, an optional suffix from
    /// GetSuffix and the formatted reference entry, in that order; subclasses turn the prefix and
    /// suffix on by overriding PrefixActive and SuffixActive.
    /// </summary>
    protected virtual string GetLocalizedDescription()
    {
        LocalizationManager localizationManager = Manager.Get<LocalizationManager>();
        string localizedDescription = localizationManager.GetLocalizedValue("Talent-" + LocalisationReference + "-Description");
        string localizedName = localizationManager.GetLocalizedValue("Talent-" + LocalisationReference + "-Reference");

        string prefix = "";
        string suffix = "";

        if(PrefixActive())
        {
            prefix = localizationManager.GetLocalizedValue("Talent-" + LocalisationReference + "-DescriptionPrefix");
        }

        if(SuffixActive())
        {
            suffix = GetSuffix();
        }

        return prefix + localizedDescription + suffix + LocalizationReference();
    }

    protected virtual string GetSuffix()
    {
        LocalizationManager localizationManager = Manager.Get<LocalizationManager>();
        return localizationManager.GetLocalizedValue("Talent-" + LocalisationReference + "-DescriptionSuffix");
    }

    /// <summary>
    /// Returns an empty string when no reference entry exists, so the description is then built
    /// without a trailing reference.
    /// </summary>
    protected virtual string LocalizationReference()
    {
        LocalizationManager localizationManager = Manager.Get<LocalizationManager>();
        string localizedReferenceEntry = "Talent-" + LocalisationReference + "-Reference";
        if(!localizationManager.HasLocalizedEntry(localizedReferenceEntry))
        {
            return "";
        }
        return StringUtility.FormatTextToReferenceStyle(localizationManager.GetLocalizedValue(localizedReferenceEntry));
    }

    public bool IsConnectedToTalent(Talent other)
    {
        return Connections.Contains(other);
    }

    /// <summary>
    /// Adds the link on both sides, skipping sides that already hold it. When the two talents are
    /// more than 125 apart on either axis, the midpoint between them is added to the talent
    /// manager's InvalidTalentPositions; for example, this at (0,0) and other at (250,0) adds
    /// (125,0).
    /// </summary>
    public void ConnectToTalent(Talent other)
    {
        if(!Connections.Contains(other))
        {
            Connections.Add(other);
        }

        Vector2 difference = other.Position - Position;
        if(Mathf.Abs(difference.x) > 125f || Mathf.Abs(difference.y) > 125f) {
            if(talentManager == null) {
                talentManager = Manager.Get<TalentManager>();
            }
            talentManager.InvalidTalentPositions.Add((Position + difference / 2));
        }

        if(!other.Connections.Contains(this))
        {
            other.Connections.Add(this);
        }
    }

    /// <summary>
    /// Shown when purchased, special-revealed, or within the manager's show distance of the nearest
    /// purchased talent or of the nearest special-revealed talent. The third test reads
    /// CurrentDistanceFromRevealedTalent, which needs ClosestRevealedTalent set.
    /// </summary>
    public bool GetIsShown()
    {
        return Purchased || GetIsSpecialRevealed() || CurrentDistanceFromRevealedTalent <= talentManager.MaxTalentShownDistance || CurrentDistanceFromSpecialRevealedTalent <= talentManager.MaxTalentSpecialShownDistance;
    }

    /// <summary>
    /// Revealed if it is a shop or crafting talent, if it was manually revealed, or if it is a
    /// special talent that has gained connectivity to a purchased talent; a non-special talent with
    /// none of these flags is not revealed.
    /// </summary>
    public bool GetIsSpecialRevealed()
    {
        if((!IsShopOrCraftingTalent && (!GetIsSpecialTalent() || !HasSpecialConnectivityToPurchasedTalent)) && !IsManuallyRevealed)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Covers Epic, ability, Legendary, talent package, Portal and Mythic; Common, Rare and Clan
    /// are not special.
    /// </summary>
    public bool GetIsSpecialTalent()
    {
        return IsEpic || IsAbilityTalent || IsLegendary || IsTalentPackage || IsPortal || IsMythic;
    }

    public Bounds GetBounds()
    {
        return new Bounds(Position, Vector2.one * TALENT_SIZE);
    }

    public void RemoveConnection(Talent connection)
    {
        Connections.Remove(connection);
    }

    /// <summary>
    /// Removes this talent from each neighbour's list first, then clears its own list, so no
    /// neighbour keeps a one-sided link.
    /// </summary>
    public void RemoveAllConnections()
    {
        for(int i = 0; i < Connections.Count; i++)
        {
            Connections[i].RemoveConnection(this);
        }
        Connections.Clear();
    }

    /// <summary>
    /// A negative index means take the next value of the static counter. The game-state handler
    /// runs before SetIndex, and the listener is added afterwards, so later state changes rerun
    /// InitialiseForGameState.
    /// </summary>
    public void Initialise(int index = -1)
    {
        Tags = BaseTags;

        gameFlowManager = Manager.Get<GameFlowManager>();
        InitialiseForGameState(gameFlowManager.CurrentGameState);
        SetIndex(index);
        gameFlowManager.OnGameStateChanged.AddListener(InitialiseForGameState);
    }

    /// <summary>
    /// Does nothing when there is no UI manager or no talent panel; forced focus additionally
    /// raises the panel's OnFocusForced event with this talent.
    /// </summary>
    public void TryFocus(float speed_override = -1, bool forced = false, bool clear_tooltips = true, bool move_instantly = false)
    {
        UIManager uiManager = Manager.Get<UIManager>();
        if(uiManager != null)
        {
            TalentPanel talentPanel = uiManager.GetPanel<TalentPanel>();
            if(talentPanel != null)
            {
                talentPanel.RequestFocusOnTalent(this, speed_override: speed_override, clear_tooltips: clear_tooltips, move_instantly: move_instantly);
                if(forced)
                {
                    talentPanel.OnFocusForced.Invoke(this);
                }
            }
        }
    }

    /// <summary>
    /// Destroys this talent
    /// Removes all hooks, previous subscriptions, and generally ensures this talent gets cleaned up and removed as quickly as possible
    /// </summary>
    public virtual void Destroy() {
        // Once the index entry is gone, any handler still attached sees the missing key and
        // detaches itself on its next call.
        RemoveListeners();
        if(talentManager != null) {
            talentManager.TalentsByIndex.Remove(Index);
        }
        Destroyed = true;
    }

    /// <summary>
    /// Removing InitialiseForGameState from OnGameStateChanged means this talent stops responding
    /// to later state changes until it is initialised again.
    /// </summary>
    private void RemoveListeners()
    {
        // Stop updating on enter game state, as we won't be reinitialising
        gameFlowManager.OnGameStateChanged.RemoveListener(InitialiseForGameState);
        ClearAllCheckIfCloserCallbacks();
    }

    GameState previousGameState = GameState.None;
    /// <summary>
    /// When the state differs from the last one seen, existing subscriptions are dropped first.
    /// Managers and talent-manager subscriptions are only set up while the active state is InGame.
    /// If the manager is already initialised the nearest talents are found now; otherwise the
    /// search waits for the first OnTalentAdded. Special talents also listen for purchases to run
    /// the connectivity search, and a talent below MinimumHeight is rerolled as Common.
    /// </summary>
    protected virtual void InitialiseForGameState(GameState game_state)
    {
        resourcesManager = Manager.Get<ResourcesManager>();
        if(previousGameState != GameState.None && previousGameState != game_state) {
            RemoveListeners();
        }
        previousGameState = game_state;

        if(gameFlowManager.ActiveGameState != GameState.InGame)
        {
            return;
        }
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        talentManager = Manager.Get<TalentManager>();
        qn = Manager.Get<GameEventsManager>();
        combatManager = Manager.Get<CombatManager>();
        
        if(talentManager.Initialised) {
            PopulateClosestTalent(this);
        } else {
            talentManager.OnTalentAdded.AddListener(PopulateClosestTalent);
        }

        talentManager.OnTalentPurchased.AddListener(CheckIfCloserToTalent);
        talentManager.OnTalentSpecialRevealed.AddListener(CheckIfCloserToTalent);
        talentManager.OnTalentTreeCleared.AddListener(ClearAllCheckIfCloserCallbacks);

        if(GetIsSpecialTalent())
        {
            talentManager.OnTalentPurchased.AddListener(RefreshSpecialConnectivity);
        }

        if(Position.y < MinimumHeight)
        {
            RerollTalent("", TalentRarity.Common); 
        }
    }

    /// <summary>
    /// Returns early when no talent manager was ever fetched, since there is nothing to unsubscribe
    /// from.
    /// </summary>
    private void ClearAllCheckIfCloserCallbacks()
    {
        if(talentManager == null)
        {
            return;
        }
        talentManager.OnTalentAdded.RemoveListener(CheckIfCloserToTalent);
        talentManager.OnTalentPurchased.RemoveListener(CheckIfCloserToTalent);
        talentManager.OnTalentSpecialRevealed.RemoveListener(CheckIfCloserToTalent);
        talentManager.OnTalentPurchased.RemoveListener(RefreshSpecialConnectivity);
        talentManager.OnTalentTreeCleared.RemoveListener(ClearAllCheckIfCloserCallbacks);
    }

    /// <summary>
    /// Returns without assigning an index when no talent manager exists. Dictionary.Add throws if
    /// another talent already holds the same index, so explicit indices must be unique and must not
    /// collide with values handed out by Next_Index.
    /// </summary>
    private void SetIndex(int index) 
    {
        if(talentManager == null)
        {
            talentManager = Manager.Get<TalentManager>();
            if(talentManager == null)
            {
                return;
            }
        }
        if(index >= 0)
        {
            Index = index;
        }
        else
        {
            Index = Next_Index;
            Next_Index += 1;
        }

        if(talentManager != null) {
            talentManager.TalentsByIndex.Add(Index, this);
        }
    }

    /// <summary>
    /// Stops listening once this talent is purchased, already connected or no longer indexed.
    /// Purchases farther than 2625 away are ignored. Otherwise it walks outward from the purchased
    /// talent's neighbours, one ring per loop for at most 10 rings, and marks this talent revealed
    /// if it appears in any ring. Example: a talent three links away from the purchase is reached
    /// in the third ring.
    /// </summary>
    private void RefreshSpecialConnectivity(Talent talent)
    {
        if(Purchased || HasSpecialConnectivityToPurchasedTalent)
        {
            ClearAllCheckIfCloserCallbacks();
            return;
        }

        if(!talentManager.TalentsByIndex.ContainsKey(Index))
        {
            ClearAllCheckIfCloserCallbacks();
            return;
        }
        
        if(Vector2.Distance(talent.Position, Position) > 2625f) {
            return;
        }

        int iterator = 0;
        List<Talent> checkedTalents = new List<Talent>();
        List<Talent> talentsToCheck = talent.Connections;
        while(iterator < REQUIRED_CONNECTIVITY_FOR_SPECIAL_REVEAL)
        {
            iterator++;
            List<Talent> newTalentsToCheck = new List<Talent>();
            for(int i = 0; i < talentsToCheck.Count; i++)
            {
                Talent checkTalent = talentsToCheck[i];
                checkedTalents.Add(checkTalent);
                if(checkTalent == this)
                {
                    SetTalentSpecialRevealed();
                    return;
                }

                for(int j = 0; j < checkTalent.Connections.Count; j++)
                {
                    Talent connectedTalent = checkTalent.Connections[j];
                    // Skipping talents already checked or in the current ring keeps the search
                    // from walking back over earlier rings.
                    if(!checkedTalents.Contains(connectedTalent) && !talentsToCheck.Contains(connectedTalent))
                    {
                        newTalentsToCheck.Add(connectedTalent);
                    }
                }
            }
            talentsToCheck = newTalentsToCheck;
        }
    }

    /// <summary>
    /// Raising OnTalentSpecialRevealed lets other talents' CheckIfCloserToTalent treat this one as
    /// a special-revealed source.
    /// </summary>
    public void SetManuallyRevealed()
    {
        IsManuallyRevealed = true;
        talentManager.OnTalentSpecialRevealed.Invoke(this);
    }

    /// <summary>
    /// Only the connectivity listener is dropped here; the distance listeners stay until
    /// CheckIfCloserToTalent detaches them.
    /// </summary>
    private void SetTalentSpecialRevealed()
    {
        HasSpecialConnectivityToPurchasedTalent = true;
        talentManager.OnTalentPurchased.RemoveListener(RefreshSpecialConnectivity);
        talentManager.OnTalentSpecialRevealed.Invoke(this);
    }

    /// <summary>
    /// Picks the purchased talent nearest to this one and the special-revealed talent nearest to
    /// it, only filling fields that are still null; FirstOrDefault leaves a field null when no
    /// candidate exists. It then unsubscribes, so it runs at most once through OnTalentAdded.
    /// </summary>
    private void PopulateClosestTalent(Talent talent)
    {
        if(ClosestRevealedTalent == null)
        {
            ClosestRevealedTalent = talentManager.PurchasedTalentsThisTree.OrderBy(t => UnityEngine.Vector3.Distance(t.Position, Position)).FirstOrDefault();
        }
        if(ClosestSpecialRevealedTalent == null)
        {
            ClosestSpecialRevealedTalent = talentManager.TalentsByPosition.Values.Where(t => t.GetIsSpecialRevealed()).OrderBy(t => UnityEngine.Vector3.Distance(t.Position, Position)).FirstOrDefault();
        }

        talentManager.OnTalentAdded.RemoveListener(PopulateClosestTalent);
    }
    
    /// <summary>
    /// Updates the nearest special-revealed or nearest purchased talent when the event's talent is
    /// closer. A special-revealed talent that is closer returns without the purchased check; either
    /// kind of update detaches all distance listeners once the distance is under 177.
    /// </summary>
    private void CheckIfCloserToTalent(Talent talent)
    {
        if(Purchased || HasSpecialConnectivityToPurchasedTalent)
        {
            ClearAllCheckIfCloserCallbacks();
            return;
        }

        if(!talentManager.TalentsByIndex.ContainsKey(Index))
        {
            ClearAllCheckIfCloserCallbacks();
            return;
        }

        if(talent.GetIsSpecialRevealed()) {
            float distance = Vector3.Distance(talent.Position, Position);
            if(ClosestSpecialRevealedTalent == null || distance < CurrentDistanceFromSpecialRevealedTalent)
            {
                ClosestSpecialRevealedTalent = talent;
                if(distance < 177f) {
                    ClearAllCheckIfCloserCallbacks();
                }
                return;
            }
        }

        // A purchase event can reach here for a talent that is not special-revealed or not closer,
        // so membership in the purchased list is checked before it can count as a revealed source.
        if(!talentManager.PurchasedTalentsThisTree.Contains(talent))
        {
            return;
        }

        if(ClosestRevealedTalent == null)
        {
            ClosestRevealedTalent = talent;
        }
        else
        {
            float distance = Vector3.Distance(talent.Position, Position);
            if(distance < CurrentDistanceFromRevealedTalent)
            {
                ClosestRevealedTalent = talent;
                if(distance < 177f) {
                    ClearAllCheckIfCloserCallbacks();
                }
            }
        }
    }

    /// <summary>
    /// Returns null when this talent is no longer indexed; a rarity of None keeps the current
    /// rarity when the manager picks the replacement.
    /// </summary>
    public virtual Talent RerollTalent(string target_replacement = "", TalentRarity rarity_replacement_override = TalentRarity.None, string ability_reference = "")
    {
        if(!talentManager.TalentsByIndex.ContainsKey(Index))
        {
            return null;
        }
        return talentManager.RerollTalent(this, target_replacement, rarity_replacement_override == TalentRarity.None ? Rarity : rarity_replacement_override, ability_reference);
    }

    public virtual bool ShouldShowProcAnimation => true;

    /// <summary>
    /// When a subclass disallows repeats, a second proc in the same frame is dropped; because the
    /// timestamp table is static and keyed by ReferenceName, this also blocks other instances with
    /// the same reference name for that frame, since Time.time does not change within a frame.
    /// </summary>
    public virtual void ProcTalent()
    {
        if(!canProcMultipleTimesInAFrame && lastProcTimesByTalentName.ContainsKey(ReferenceName) && lastProcTimesByTalentName[ReferenceName] == Time.time) {
            return;
        }

        talentManager.OnTalentProcced.Invoke(this);
        if(lastProcTimesByTalentName.ContainsKey(ReferenceName)) {
            lastProcTimesByTalentName[ReferenceName] = Time.time;
        } else {
            lastProcTimesByTalentName.Add(ReferenceName, Time.time);
        }
    }

    protected virtual bool canProcMultipleTimesInAFrame => true;
    /// <summary>
    /// Shared across all talents; holds the Time.time of the last proc for each reference name.
    /// </summary>
    static Dictionary<string, float> lastProcTimesByTalentName = new Dictionary<string, float>();
}
