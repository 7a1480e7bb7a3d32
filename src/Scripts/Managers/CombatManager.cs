using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Hub for combat events and live-attack bookkeeping. The per-frame counters and ActiveAttackCount
/// are static, so every instance shares them.
/// </summary>
public class CombatManager : Manager
{
    // Attack limit per frame to address the massive slowdown from having 50+ enemies on screen
    public static int AttacksThisFrame = 0;
    /// <summary>
    /// Update resets both counters to 0, so they count work done since this manager last updated.
    /// Other scripts may update earlier or later in the same frame.
    /// </summary>
    public static int AttackHitCallbacksThisFrame = 0;

    // Boss scene sometimes hits 500 attacks on screen (gravestones and rune ring, max of 99 each)
    // Hard mode goes up to 407 active attacks some frames
    private const int MAXIMUM_ATTACKS_PER_FRAME = 25;
    private const int MAXIMUM_ATTACK_CALLBACKS_PER_FRAME = 10;
    /// <summary>
    /// Caps ActiveAttackCount across frames, separately from the 25-per-frame fire limit.
    /// </summary>
    private const int TOTAL_MAXIMUM_ATTACKS = 250;

    // Attack count
    public static int ActiveAttackCount;
    /// <summary>
    /// Both limits must hold. For example, 24 fired this frame with 249 alive gives true, while 25
    /// fired this frame or 250 alive gives false.
    /// </summary>
    public static bool CanAddMoreAttacksThisFrame => AttacksThisFrame < MAXIMUM_ATTACKS_PER_FRAME && ActiveAttackCount < TOTAL_MAXIMUM_ATTACKS;
    /// <summary>
    /// Not clamped at zero. AttackFired counts past the cap, so 27 fires in one frame gives -2.
    /// </summary>
    public static int RemainingAttacksThisFrame => MAXIMUM_ATTACKS_PER_FRAME - AttacksThisFrame;

    public static bool CanExecuteMoreAttackCallbacksThisFrame => AttackHitCallbacksThisFrame < MAXIMUM_ATTACK_CALLBACKS_PER_FRAME;

    // References
    private RunManager runManager;
    #region Events

    // Triggered when one of the player's attacks hits an enemy
    // Regardless of the effects this attack has, it can be destroyed
    public AttackEvent OnAttackHit = new AttackEvent();

    // Triggered when a specific enemy has been hit
    // Can be used to track some specific cases related to enemy damage
    public AttackHitEvent OnAttackHitEnemy = new AttackHitEvent();

    // Triggered after an attack is fired
    public AttackEvent OnAttackFired = new AttackEvent();

    // Triggered after an attack is fired and moved
    public AttackEvent OnAttackPostFired = new AttackEvent();

    // Triggered after an attack is destroyed
    public AttackEvent OnAttackDestroyed = new AttackEvent();

    // Triggered after an attack is destroyed due to reaching an endless nightmare attack cap
    public AttackEvent OnAttackDestroyedInstant = new AttackEvent();

    // Triggered when an attack fully misses an enemy combo due to the basic attack not hitting the crit zone
    public AttackEvent OnBasicAttackFailedCrit = new AttackEvent();

    // Triggered once per enemy that is killed
    // First parameter the enemy that was killed, second is attack the enemy died to
    public AttackHitEvent OnAttackKilled = new AttackHitEvent();

    // Triggered after an enemy parries and finishes moving back to its original location
    public EnemyUnitEvent OnParryKnockbackCompleted = new EnemyUnitEvent();

    // Triggered after an enemy is approached by an attack
    public EnemyUnitEvent OnEnemyApproached = new EnemyUnitEvent();

    // Triggered when an ability is used by the Hemomancer
    public AbilityEvent OnHemomancyUsed = new AbilityEvent();

    // Triggered when a class resource is spent on an ability
    // The int is the amount of points spent
    public UnityEvent<int> OnResourceSpentOnAbility = new UnityEvent<int>();

    // Triggered after an enemy unit is knocked back
    // First parameter is the unit involved, second is the distance moved
    public UnityEvent<EnemyUnit, float> OnEnemyUnitKnockedBack = new UnityEvent<EnemyUnit, float>();

    // Triggered when a status effect creates an attack
    // First parameter is the status effect, second is damage dealt
    public UnityEvent<StatusEffect, int> OnStatusEffectDealtDamage = new UnityEvent<StatusEffect, int>();

    // Triggered when a helper is petted
    public UnityEvent<Helper> OnHelperPetted = new UnityEvent<Helper>();

    // Triggered when an attack hits something or a status effect 
    // Includes the damage value and the location of the attack
    public UnityEvent<int, Vector2, bool> OnDamageDealtAtLocation = new UnityEvent<int, Vector2, bool>();

    // Triggered when the duration of the burning status effect causes an explosion
    public UnityEvent OnBurningStatusEffectExplosion = new UnityEvent();

    // Triggered when a status effect is applied to an enemy
    public UnityEvent<StatusEffect, EnemyUnit> OnStatusEffectApplied = new UnityEvent<StatusEffect, EnemyUnit>();

    // Triggered when a status effect is duplicated and applied to an enemy
    public UnityEvent<StatusEffect, EnemyUnit> OnStatusEffectDuplicated = new UnityEvent<StatusEffect, EnemyUnit>();

    // Triggered when a unique snail or throwing weapon pattern is fired
    public UnityEvent OnUniqueGameplayObjectUsed = new UnityEvent();

    // Triggered when an attack is struck by another attack
    // First parameter is the struck attack, second is the attack that struck it
    public UnityEvent<Attack, Attack> OnAttackStruck = new UnityEvent<Attack, Attack>();

    // Triggered when an ability attempts to use ammo but has it skipped
    public UnityEvent OnChargeUseSkipped = new UnityEvent();

    // Triggered when an ability hits and an ability is enhanced
    public UnityEvent<Ability> OnStrikeEnhancedBasicAttack = new UnityEvent<Ability>();

    // Triggered when a helper is initialised by the helper charm
    public UnityEvent<Helper> OnHelperInitialised = new UnityEvent<Helper>();

    // Triggered after a helper has been purged
    public UnityEvent<Helper> OnHelperPurged = new UnityEvent<Helper>();

    // Triggered when the player throws a stone or sword, practically adding it to the battlefield
    public UnityEvent OnLanceAddedToFloor = new UnityEvent();

    // Triggered when a rune resulted in an enemy being protected from player attacks
    public UnityEvent OnRuneProtected = new UnityEvent();

    // Triggered when an ace's throwing weapon ability is thrown
    public UnityEvent OnAceWeaponThrown = new UnityEvent();
    #endregion

    // Cached references of helpers currently out
    public List<Helper> ActiveHelpers = new List<Helper>();

    // Dictionary of attacks active for each tag
    public Dictionary<string, List<Attack>> ActiveAttacksByTag = new Dictionary<string, List<Attack>>();
    public Dictionary<string, int> CurrentlyAppliedStatusEffectsByName = new Dictionary<string, int>();

    // Orbital / circling objects that currently exist
    public List<OrbitalMovementStyle> ActiveOrbitals = new List<OrbitalMovementStyle>();

    // Homing objects that currently exist
    public List<HomingMovementStyle> ActiveHomingObjects = new List<HomingMovementStyle>();

    // Traps that the player has set on a night
    public List<Attack> ActiveTraps = new List<Attack>();

    // Gravestones that the necromancer has summoned
    public Dictionary<Direction, List<Attack>> GravestonesPerLane = new Dictionary<Direction, List<Attack>>();

    // Prisms that the adventurer can summon
    public Dictionary<Direction, List<Attack>> PrismsPerLane = new Dictionary<Direction, List<Attack>>();

    // Runes that the unicorn can summon
    public Dictionary<Direction, List<Attack>> RunesPerLane = new Dictionary<Direction, List<Attack>>();

    // Throwing weapon or snake ability that can only sometimes appear
    public List<string> UniqueThrowingWeaponReferences = new List<string>();
    /// <summary>
    /// Each reference is stored at most once; see AddUniqueSnailReference.
    /// </summary>
    public List<string> UniqueSnailReferences = new List<string>();

    // Dictionary with lance ability display name as key and count of lances in the floor currently
    // Used by knight when wanting to know spawn location of lances
    public Dictionary<string, int> LanceOnFloorCountByLanceReference = new Dictionary<string, int>();
    #region Inherited methods

    /// <summary>
    /// Subscriptions are made here, so the events only update the caches once Awake has run.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // This class raises ActiveAttackCount on every fire. It lowers it only through
        // OnAttackDestroyedInstant or the night-complete reset. OnAttackDestroyed only clears the
        // tag cache.
        OnAttackFired.AddListener(AttackFired);
        OnAttackDestroyed.AddListener(AttackDestroyed);
        OnAttackDestroyedInstant.AddListener(AttackDestroyedInstant);
        runManager = Manager.Get<RunManager>();

        Manager.Get<LevelManager>().OnNightComplete.AddListener(OnNightComplete);

        // The count is static, so it is reset here so that a reloaded scene does not inherit the
        // previous scene's count.
        ActiveAttackCount = 0;
    }

    protected override void Update()
    {
        base.Update();

        AttacksThisFrame = 0;
        AttackHitCallbacksThisFrame = 0;
    }

    private void OnNightComplete()
    {
        // Any attacks still counted at night end are dropped here, so each night starts its cap
        // from zero.
        ActiveAttackCount = 0;
    }
    #endregion
    #region Public functions    

    /// <summary>
    /// Keyed by DisplayName, so lance abilities sharing a display name share one count.
    /// </summary>
    public void AddLanceToFloor(PotionLanceAbility potion_lance_ability)
    {
        string reference = potion_lance_ability.DisplayName;

        if (LanceOnFloorCountByLanceReference.ContainsKey(reference))
        {
            LanceOnFloorCountByLanceReference[reference] += 1;
        }
        else
        {
            LanceOnFloorCountByLanceReference.Add(reference, 1);
        }

        OnLanceAddedToFloor.Invoke();
    }

    public void RemoveLanceFromFloor(PotionLanceAbility potion_lance_ability)
    {
        string reference = potion_lance_ability.DisplayName;

        // An unknown name is ignored.
        if (!LanceOnFloorCountByLanceReference.ContainsKey(reference)) { return; }

        // The key is kept, so the entry can sit at 0. It also goes negative if removals outnumber
        // adds.
        LanceOnFloorCountByLanceReference[reference] -= 1;
    }

    /// <summary>
    /// Evicts the oldest entry (index 0) when over the cap. Only one entry is evicted per call, so
    /// a lowered MaximumOrbitals shrinks the list by at most one per add.
    /// </summary>
    public void AddOrbital(OrbitalMovementStyle orbital)
    {
        ActiveOrbitals.Add(orbital);

        if (ActiveOrbitals.Count > runManager.CharacterSheet.MaximumOrbitals)
        {
            // Null check here because the garbage collector will clean up attack objects of 
            // ones that no longer exist, and that itself is called when a night is concluded
            if (ActiveOrbitals[0] == null)
            {
                ActiveOrbitals.RemoveAt(0);
            }
            else
            {
                ActiveOrbitals[0].RemoveOrbital();
            }
        }
    }

    public void RemoveOrbital(OrbitalMovementStyle orbital)
    {
        ActiveOrbitals.Remove(orbital);
    }

    /// <summary>
    /// Same eviction rule as AddOrbital, using MaximumHomingObjects.
    /// </summary>
    public void AddHomingObject(HomingMovementStyle homing_object)
    {
        ActiveHomingObjects.Add(homing_object);

        if (ActiveHomingObjects.Count > runManager.CharacterSheet.MaximumHomingObjects)
        {
            // Null check here because the garbage collector will clean up attack objects of 
            // ones that no longer exist, and that itself is called when a night is concluded
            if (ActiveHomingObjects[0] == null)
            {
                ActiveHomingObjects.RemoveAt(0);
            }
            else
            {
                ActiveHomingObjects[0].RemoveHomingObject();
            }
        }
    }

    public void RemoveHomingObject(HomingMovementStyle homing_object)
    {
        ActiveHomingObjects.Remove(homing_object);
    }

    public void AddUniqueThrowingWeaponReference(string reference)
    {
        // Reference already added to the list
        if (UniqueThrowingWeaponReferences.Contains(reference)) { return; }

        UniqueThrowingWeaponReferences.Add(reference);
        OnUniqueGameplayObjectUsed.Invoke();
    }

    public void AddUniqueSnailReference(string reference)
    {
        // Reference already added to the list
        if (UniqueSnailReferences.Contains(reference)) { return; }

        UniqueSnailReferences.Add(reference);
        OnUniqueGameplayObjectUsed.Invoke();
    }

    public int GetAttackCountOfTag(string tag)
    {
        // An unknown tag gives 0. Emptied lists are kept, so 0 can also come from an existing
        // empty list.
        if (ActiveAttacksByTag.ContainsKey(tag)) { return ActiveAttacksByTag[tag].Count; }
        return 0;
    }

    public bool CanAddMoreNovas()
    {
        // Nova-specific cap, checked on top of the global attack caps.
        int novaCAP = 100;

        return GetAttackCountOfTag("Nova") < novaCAP;
    }

    public bool CanAddMoreHelpers()
    {
        // Uses CharacterClass, whereas the orbital and homing caps come from CharacterSheet.
        return ActiveHelpers.Count < runManager.CharacterClass.MaximumHelperCount;
    }

    #endregion

    #region Private functions
    private void AttackFired(Attack attack)
    {
        // Counted before the tag dedupe, so firing the same attack twice counts twice but appears
        // once per tag list.
        AttacksThisFrame += 1;
        ActiveAttackCount += 1;

        // Cache attack depending on tags
        for (int i = 0; i < attack.Tags.Count; i += 1)
        {
            string tag = attack.Tags[i];

            // Add / overwrite this list
            if (ActiveAttacksByTag.ContainsKey(tag))
            {
                // Linear scan of the tag list on every fire.
                if (!ActiveAttacksByTag[tag].Contains(attack))
                {
                    ActiveAttacksByTag[tag].Add(attack);
                }
                // Add new list
            }
            else { ActiveAttacksByTag.Add(tag, new List<Attack>() { attack }); }
        }
    }

    /// <summary>
    /// Removes the attack from its tag lists only. Empty lists stay in the dictionary, and
    /// ActiveAttackCount is untouched.
    /// </summary>
    private void AttackDestroyed(Attack attack)
    {
        // Remove attack depending on tags
        for (int i = 0; i < attack.Tags.Count; i += 1)
        {
            string tag = attack.Tags[i];

            if (ActiveAttacksByTag.ContainsKey(tag))
            {
                ActiveAttacksByTag[tag].Remove(attack);
            }
        }
    }

    private void AttackDestroyedInstant(Attack attack)
    {
        // Clamped so a destroy arriving after the night reset cannot push the count below 0. For
        // example, a count of 0 followed by a destroy stays at 0.
        ActiveAttackCount = Mathf.Max(0, ActiveAttackCount - 1);
    }

    public void AddHelper(Helper helper)
    {
        // Neither duplicates nor CanAddMoreHelpers are checked here.
        ActiveHelpers.Add(helper);
    }

    public void RemoveHelper(Helper helper)
    {
        ActiveHelpers.Remove(helper);
    }
    #endregion

    // Attack tags
    public const string TRAP_TAG = "Trap";
    public const string AXE_TAG = "Axe";
    public const float APPROACH_RANGE_RATIO = 0.75f;
}
