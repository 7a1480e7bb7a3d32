/*
 * The player's unit. During a night, each LateUpdate turns input into facing, basic attacks,
 * ability casts, clip reloads, resource and health regeneration, orbitals, buff-sprite blinking
 * and character size. Outside a night it only runs resource ticks and timed level-ups, when the
 * talent-tree setting allows them, and it finishes any partly used clip. Almost every stat is read
 * from runManager.CharacterSheet each time it is needed, so sheet changes take effect on the next
 * frame. Awake has to fetch the managers and subscribe to class selection; OnClassSet then creates
 * the Resource. The public events let other code decorate each projectile before and after it is
 * fired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class PlayerUnit : Unit
{
    #region Public events

    /// <summary>
    /// NonSerialized keeps Unity's serializer away from these event objects, so the instances
    /// created here are the ones listeners are added to from code.
    /// </summary>
    [NonSerialized]
    public UnityEvent OnResourceInitialised = new UnityEvent();
    [NonSerialized]
    public AttackEvent OnBasicAttackStarted = new AttackEvent();
    [NonSerialized]
    public AttackEvent OnOrbitalCreated = new AttackEvent();
    [NonSerialized]
    public AttackEvent OnBasicAttack = new AttackEvent();
    [NonSerialized]
    public AttackEvent OnBasicAttackReplacement = new AttackEvent();
    [NonSerialized]
    public AttackEvent OnBasicAttackReplacementStarted = new AttackEvent();
    [NonSerialized]
    public UnityEvent OnManualBasicAttackComplete = new UnityEvent();
    [NonSerialized]
    public UnityEvent OnAnyBasicAttackBegun = new UnityEvent();
    [NonSerialized]
    public UnityEvent OnAnyBasicAttackInProgress = new UnityEvent();
    [NonSerialized]
    public UnityEvent OnManualBasicAttackBegun = new UnityEvent();
    [NonSerialized]
    public UnityEvent<Direction, Vector3, bool, bool> OnBlindedBasicAttackBegun = new UnityEvent<Direction, Vector3, bool, bool>();
    /// <summary>
    /// Completion events fire in this order: OnAnyBasicAttackPreComplete, then
    /// OnManualBasicAttackComplete for manual shots only, then this one.
    /// </summary>
    [NonSerialized]
    public UnityEvent OnAnyBasicAttackComplete = new UnityEvent();
    [NonSerialized]
    public UnityEvent OnAnyBasicAttackPreComplete = new UnityEvent();
    /// <summary>
    /// Raised when a shot fills the clip; OnReloadComplete only follows when the reload timer runs
    /// out, not when ExecuteReload is called directly.
    /// </summary>
    [NonSerialized]
    public UnityEvent OnReloadStarted = new UnityEvent();
    [NonSerialized]
    public UnityEvent OnReloadComplete = new UnityEvent();

    #endregion

    #region Public variables

    public Animator ShadowAnimator;
    public bool AutoFireOverrideForceEnabled;
    /// <summary>
    /// Set only by unparried collision hits in TakeDamageFromEnemyCollision.
    /// </summary>
    public EnemyUnit MostRecentHittingEnemy;
    public bool IgnoreAllCollision;
    public Attack MostRecentlyFiredBasicAttack;
    /// <summary>
    /// Time.time of the most recent manual ability activation in UpdateAbilities.
    /// </summary>
    public float LastAbilityUsedTime;
    /// <summary>
    /// Cleared to null whenever orbitals are rebuilt.
    /// </summary>
    public string[] AssignedSpecialTags;

    public override int MaxDamageTaken => 1000;
    /// <summary>
    /// Float division: 30 of 120 gives 0.25. If MaxHealthPoints is 0 because there is no
    /// runManager, the result is Infinity or NaN rather than 0.
    /// </summary>
    public float CurrentHealthRatio => (float)CurrentHealthPoints / (float)MaxHealthPoints;
    public override int MaxHealthPoints { get { return runManager == null ? 0 : runManager.CharacterSheet.MaxHealthPoints; } }
    /// <summary>
    /// Stays 0 until OnClassSet has produced a Resource.
    /// </summary>
    public int MaxResourcePoints { get { return (runManager == null || Resource == null) ? 0 : Resource.MaximumValue; } }
    public Resource Resource;
    public Attack CurrentAmmoPrefab { get { return runManager.CharacterSheet.CurrentAmmo; } }
    /// <summary>
    /// The sheet range is capped by the absolute maximum; a range of 12 with a cap of 10 yields 10.
    /// </summary>
    public float Range { get { return Mathf.Min(runManager.CharacterSheet.Range, runManager.CharacterSheet.AbsoluteMaximumRange); } }
    public float ProjectileSpeed { get { return runManager.CharacterSheet.ProjectileSpeed; } }
    /// <summary>
    /// The absolute minimum acts as a floor; an interval of 0.05 with a minimum of 0.1 yields 0.1.
    /// </summary>
    public float TimeBetweenAttacks { get { return Mathf.Max(runManager.CharacterSheet.AbsoluteMinimumTimeBetweenAttacks, runManager.CharacterSheet.TimeBetweenAttacks); } }
    public float ProjectileOffset { get { return runManager.CharacterSheet.ProjectileOffset; } }

    /// <summary>
    /// Once sortingOrderInitialised is set, the sorting layer stays fixed even if the base would
    /// allow a change.
    /// </summary>
    protected override bool canChangeSortingLayer { get { return base.canChangeSortingLayer && sortingOrderInitialised == false; } }
    protected override bool combineChildSpriteRenderers => false;

    public bool DoNotAttackHeld { get { return inputManager.GetDoNotAttackPressed(); } }
    /// <summary>
    /// A value of 0 or less means no clip limit, because UpdateShooting only counts shots when this
    /// is positive.
    /// </summary>
    public int ShotsPerClip { get { return Mathf.Min(runManager.CharacterSheet.AbsoluteMaximumShotsPerClip, runManager.CharacterSheet.ShotsPerClip); } }
    /// <summary>
    /// The upper bound of 10 matches the largest AttackFormations key; twin strike can still add
    /// one more shot, giving 11 shots, which falls back to the circle formation.
    /// </summary>
    public int ShotsPerBasicAttack { get { return Mathf.Clamp(runManager.CharacterSheet.ShotsPerBasicAttack, runManager.CharacterSheet.AbsoluteMinimumShotsPerBasicAttack, 10); } }
    public float ReloadTime { get { return runManager.CharacterSheet.ReloadTime; } }
    public int BonusDamage { get { return runManager.CharacterSheet.AttackDamage; } }
    public float BulletSize { get { return Mathf.Min(runManager.CharacterSheet.BulletSize, runManager.CharacterSheet.MaxBulletSize); } }
    /// <summary>
    /// The size grows by 0.025 per point of orbital damage, capped at 2. Damage 20 gives 1.5, and
    /// anything from 40 up gives 2.
    /// </summary>
    public float OrbitalSize { get { return Mathf.Min(2, 1 + runManager.CharacterSheet.OrbitalDamage * 0.025f); } }

    // Unit overrides
    public override Allegiance Allegiance => Allegiance.Ally;
    #endregion

    #region Public methods

    /// <summary>
    /// The ratio is not clamped: 0.5 s into a 2 s reload gives 0.25. It can pass 1 until
    /// UpdateReload clears the timer, and it is 0 when no reload is running.
    /// </summary>
    public float RatioIntoReload { get { return reloadStartTime >= 0f ? (Time.time - reloadStartTime) / ReloadTime : 0f; } }
    /// <summary>
    /// ammoIntoClip counts shots fired, so a clip of 6 with 4 fired leaves 2. With ShotsPerClip 0
    /// the result is 0 minus the counter, and -1 appears only for a negative clip size.
    /// </summary>
    public int AmmoRemaining { get { return ShotsPerClip >= 0 ? ShotsPerClip - ammoIntoClip : -1; } }
    /// <summary>
    /// The animation facing follows the last attack direction, which SetFacingDirection keeps in
    /// step.
    /// </summary>
    protected override Direction FacingDirection => currentAttackingDirection;

    public Direction GetFacingDirection()
    {
        return currentAttackingDirection;
    }

    /// <summary>
    /// Subtracting from the fired-shot counter refunds shots. With 5 of 6 fired, adding 2 leaves 3
    /// fired and 3 remaining; the counter can go below zero, which allows more shots than a full
    /// clip.
    /// </summary>
    public void AddAmmoIntoCurrentClip(int ammo)
    {
        ammoIntoClip -= ammo;
    }

    #endregion

    #region Private events

    public class DirectionalEvent : UnityEvent<Direction>
    { }

    #endregion

    #region Private variables

    private InputManager inputManager;
    private LevelManager levelManager;
    private ColourManager colourManager;

    /// <summary>
    /// Buff id to the child sprite lent to it. buffSpriteWarningStatesByID gets and loses the same
    /// keys in ActivateBuffSprite and DeactivateBuffSprite.
    /// </summary>
    private Dictionary<string, SpriteRenderer> buffSpriteAssignedByID = new Dictionary<string, SpriteRenderer>();
    private Dictionary<string, bool> buffSpriteWarningStatesByID = new Dictionary<string, bool>();

    /// <summary>
    /// Every child SpriteRenderer except the main one, collected in Awake and used as a pool for
    /// buff indicators.
    /// </summary>
    private List<SpriteRenderer> playerBuffSprites;
    /// <summary>
    /// Movement components of the live orbitals; RecalibrateOrbitals empties and refills it.
    /// </summary>
    private List<OrbitalMovementStyle> currentOrbitals = new List<OrbitalMovementStyle>();

    /// <summary>
    /// Captured in Awake; UpdateCharacterSize raises the unit from this point as it grows.
    /// </summary>
    private Vector3 baseLocalPosition;
    private Vector3 shadowBaseLocalPosition;

    private const float AMMO_ROTATION_OFFSET = 0f;

    private float lastAttackTime = -1f;
    /// <summary>
    /// Shots fired from the current clip, where 0 means full. ExecuteReload resets it.
    /// </summary>
    private int ammoIntoClip;
    /// <summary>
    /// A value of -1 means no reload is running; otherwise it holds the Time.time when the clip
    /// emptied.
    /// </summary>
    private float reloadStartTime = -1f;
    private float lastShadowAttackTime = -1f;
    private Direction currentAttackingDirection;
    private Transform shadowTransform;

    private float lastResourceTickTime = -1f;
    private float lastHealthRegenTickTime = -1f;
    /// <summary>
    /// Set from an ability's cast time. Until then both basic attacks and further abilities are
    /// blocked.
    /// </summary>
    private float castTimeUnlockTime = -1f;

    /// <summary>
    /// Set in Start once the animator controller is assigned, because the parameter list depends on
    /// the controller.
    /// </summary>
    private bool hasShootingParam = false;

    /// <summary>
    /// Offsets per shot count: x runs along the firing direction and y across it, both scaled later
    /// by ProjectileSeperationRatio. With two shots, one projectile sits 0.15 to each side. Counts
    /// with no entry use the circle layout in FireBasicAttack.
    /// </summary>
    private static Dictionary<int, Vector2[]> AttackFormations = new Dictionary<int, Vector2[]>(){
        {1, new Vector2[] {
            Vector2.zero,
        }},
        {2, new Vector2[] {
            Vector2.up * 0.15f,
            Vector2.down * 0.15f,
        }},
        {3, new Vector2[] {
                Vector2.up * 0.35f,
                Vector2.down * 0.35f,
                Vector2.right * 0.25f,
        }},
        {4, new Vector2[] {
                Vector2.up * 0.4f,
                Vector2.down * 0.4f,
                Vector2.up * 0.15f + Vector2.right * 0.25f,
                Vector2.down * 0.15f + Vector2.right * 0.25f,
        }},
        {5, new Vector2[] {
                Vector2.up * 0.5f,
                Vector2.down * 0.5f,
                Vector2.up * 0.25f + Vector2.right * 0.25f,
                Vector2.down * 0.25f + Vector2.right * 0.25f,
                Vector2.zero,
        }},
        {6, new Vector2[] {
                Vector2.up * 0.35f + Vector2.right * 0.25f,
                Vector2.down * 0.35f + Vector2.right * 0.25f,
                Vector2.zero,
                Vector2.up * 0.35f + Vector2.left * 0.25f,
                Vector2.down * 0.35f + Vector2.left * 0.25f,
                Vector2.right * 0.5f,
        }},
        {7, new Vector2[] {
                Vector2.up * 0.4f + Vector2.right * 0.25f,
                Vector2.down * 0.4f + Vector2.right * 0.25f,
                Vector2.up * 0.15f + Vector2.right * 0.50f,
                Vector2.down * 0.15f + Vector2.right * 0.50f,
                Vector2.up * 0.35f + Vector2.left * 0.25f,
                Vector2.down * 0.35f + Vector2.left * 0.25f,
                Vector2.zero,
        }},
        {8, new Vector2[] {
                Vector2.up * 0.4f + Vector2.right * 0.25f,
                Vector2.down * 0.4f + Vector2.right * 0.25f,
                Vector2.up * 0.15f + Vector2.right * 0.50f,
                Vector2.down * 0.15f + Vector2.right * 0.50f,
                Vector2.up * 0.4f + Vector2.left * 0.25f,
                Vector2.down * 0.4f + Vector2.left * 0.25f,
                Vector2.up * 0.15f,
                Vector2.down * 0.15f,
        }},
        {9, new Vector2[] {
                Vector2.up * 0.5f + Vector2.right * 0.25f,
                Vector2.down * 0.5f + Vector2.right * 0.25f,
                Vector2.up * 0.25f + Vector2.right * 0.5f,
                Vector2.down * 0.25f + Vector2.right * 0.5f,
                Vector2.right * 0.5f,

                Vector2.up * 0.4f + Vector2.left * 0.25f,
                Vector2.down * 0.4f + Vector2.left * 0.25f,
                Vector2.up * 0.15f,
                Vector2.down * 0.15f,
        }},
        {10, new Vector2[] {
                Vector2.up * 0.5f + Vector2.right * 0.25f,
                Vector2.down * 0.5f + Vector2.right * 0.25f,
                Vector2.up * 0.25f + Vector2.right * 0.5f,
                Vector2.down * 0.25f + Vector2.right * 0.5f,
                Vector2.right * 0.5f,

                Vector2.up * 0.5f + Vector2.left * 0.25f,
                Vector2.down * 0.5f + Vector2.left * 0.25f,
                Vector2.up * 0.25f,
                Vector2.down * 0.25f,
                Vector2.zero,
        }},
    };

    /// <summary>
    /// Loaded in Start and swapped onto basic attacks when BasicAttacksAreFlowers is set.
    /// </summary>
    private Sprite flowerSprite;

    /// <summary>
    /// The attack pose lasts half the attack interval, capped at 0.25 s: an interval of 0.3 gives
    /// 0.15, and an interval of 1 gives 0.25.
    /// </summary>
    private float timeSpentInAttack => Mathf.Min(TimeBetweenAttacks / 2f, maxTimeSpentInAttack);
    private bool shouldAttack
    {
        get
        {
            // Classes that pay for basic attacks cannot fire at 0 resource or below.
            if (runManager.CharacterSheet.BasicAttacksRequireResource && this.Resource.CurrentValue <= 0)
                return false;

            if (Time.time < castTimeUnlockTime)
                return false;

            // The comparison is strict, so a shot is allowed only once more than a full interval
            // has passed since the last one.
            return Time.time - lastAttackTime > TimeBetweenAttacks;
        }
    }
    /// <summary>
    /// While true, LateUpdate keeps the facing locked and the IsShooting animator bool stays on.
    /// </summary>
    private bool midAttack { get { return Time.time - lastAttackTime <= timeSpentInAttack; } }
    private bool midShadowAttack { get { return Time.time - lastShadowAttackTime <= timeSpentInAttack; } }
    protected override string UniqueID => "PlayerUnit";

    #endregion


    #region public

    /// <summary>
    /// Consumed and reset by UpdateOrbitals on the next night frame.
    /// </summary>
    public bool OrbitalRecalibrationRequested = false;
    private float lastRegularLevelTime;
    /// <summary>
    /// Also used as the blink period for buff sprites in warning mode.
    /// </summary>
    private const float maxTimeSpentInAttack = 0.25f;

    public const string IS_SHOOTING_ANIMATION_REFERENCE = "IsShooting";
    public const string IS_RELOADING_ANIMATION_REFERENCE = "IsReloading";

    /// <summary>
    /// Returns 0 while no Resource exists.
    /// </summary>
    public int CurrentResourceValue
    {
        get
        {
            if (this.Resource != null)
                return this.Resource.CurrentValue;

            return 0;
        }
    }

    #endregion


    /// <summary>
    /// The managers are fetched before base.Awake. TimeBetweenAttacks reads runManager, so the
    /// attack timer is backdated only after base.Awake, which lets the first shot fire without
    /// waiting a full interval.
    /// </summary>
    protected override void Awake()
    {
        inputManager = Manager.Get<InputManager>();
        levelManager = Manager.Get<LevelManager>();
        colourManager = Manager.Get<ColourManager>();

        base.Awake();
        lastAttackTime = Time.time - TimeBetweenAttacks;

        baseLocalPosition = transform.localPosition;
        shadowTransform = ShadowAnimator.transform;
        shadowBaseLocalPosition = shadowTransform.localPosition;

        // Removing the main renderer leaves only buff-indicator sprites in the pool, and they all
        // start hidden.
        playerBuffSprites = GetComponentsInChildren<SpriteRenderer>().ToList();
        playerBuffSprites.Remove(defaultSpriteRenderer);
        DeactivateAllBuffLights();

        // The class may already be chosen or may arrive later; either way OnClassSet runs once for
        // this unit.
        if (runManager.ClassIsSet)
        {
            OnClassSet();
        }
        else
        {
            runManager.OnClassSet.AddListener(OnClassSet);
        }

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    /// <summary>
    /// Scans the current controller's parameters so that UpdateShooting only drives IsShooting on
    /// controllers that define it.
    /// </summary>
    private bool GetHasShootingParam()
    {
        foreach (var param in Animator.parameters)
        {
            if (param.name == IS_SHOOTING_ANIMATION_REFERENCE) return true;
        }

        return false;
    }

    /// <summary>
    /// Also records the direction as the attack direction that FacingDirection returns.
    /// </summary>
    public override void SetFacingDirection(Direction direction)
    {
        base.SetFacingDirection(direction);
        currentAttackingDirection = direction;
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        switch (level_phase)
        {
            case LevelPhase.NightInProgress:

                // The daily damage is applied after a one-second timed event rather than at the
                // instant the night starts. Orbitals are rebuilt right away.
                gameEventsManager.AddTimedEvent(1f)
                    .OnTimedEventEnded
                    .AddListener(OnDamageDelayEventEnded);
                RecalibrateOrbitals();

                break;
        }
    }

    /// <summary>
    /// The damage is rounded down to a multiple of 5. With 100 max health and a ratio of 0.17, 17 /
    /// 5 = 3.4 floors to 3, giving 15 self-inflicted damage with no source.
    /// </summary>
    private void OnDamageDelayEventEnded(TimedEvent timed_event)
    {
        if (runManager.CharacterSheet.DamageTakenEachDayRatio <= 0) return;

        int value = Mathf.FloorToInt(runManager.CharacterSheet.MaxHealthPoints * runManager.CharacterSheet.DamageTakenEachDayRatio / 5f) * 5;
        runManager.PlayerInstance.TryTakeDamage(value, null, true);
    }

    /// <summary>
    /// The sheet may return no Resource. The resource-gain listener is added and
    /// OnResourceInitialised is raised either way.
    /// </summary>
    private void OnClassSet()
    {
        this.Resource = runManager.CharacterSheet.GetResource();

        if (this.Resource != null)
        {
            this.Resource.InitialiseForClass(runManager.CharacterSheet);
        }

        runManager.OnResourceAdded.AddListener(AddResourceParticles);
        OnResourceInitialised.Invoke();
    }

    /// <summary>
    /// Logs and stops if there is no Animator or resourcesManager. Otherwise it picks the class
    /// reference, or the skin's visual override when one is set, and gives the body and the shadow
    /// the same override controller.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (Animator == null)
        {
            Debug.LogError("Animator is null.");
            return;
        }

        if (resourcesManager == null)
        {
            Debug.LogError("resourcesManager is null");
            return;
        }

        string reference = runManager.CharacterClass.ReferenceName;
        var skin = runManager.CharacterSkin;
        if (!String.IsNullOrEmpty(skin.CharacterVisualOverrideReference))
        {
            reference = skin.CharacterVisualOverrideReference;
        }

        Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController(reference);
        ShadowAnimator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController(reference);
        hasShootingParam = GetHasShootingParam();
        
        flowerSprite = resourcesManager.GetTalentIcon("Flower");
    }

    /// <summary>
    /// Does nothing when enemy VFX are disabled in the save settings or when the resource hides
    /// gain particles. Otherwise it moves a fetched particle system to the player.
    /// </summary>
    public void AddResourceParticles()
    {
        if (SaveManager.GetEnemyVFXDisabled())
            return;

        if (this.Resource.ShowResourceGainParticles == false)
            return;

        resourcesManager.GetParticleSystem("ResourceParticles", true).transform.position = transform.position;
    }

    /// <summary>
    /// Backdating both timers by a full interval lets the next frame fire, and midAttack reads
    /// false because a full interval always exceeds timeSpentInAttack.
    /// </summary>
    public void ResetBasicAttackTimer()
    {
        lastAttackTime = Time.time - TimeBetweenAttacks;
        lastShadowAttackTime = Time.time - TimeBetweenAttacks;
    }

    void LateUpdate()
    {
        // Outside a night only resource and timed-level ticks may run, gated by the talent-tree
        // setting, and a partly used clip is refilled at once.
        if (!levelManager.NightInProgress)
        {
            if (runManager.CharacterSheet.GoldCanTickOnTalentTree)
            {
                UpdateResources();
                UpdateRegularLeveling();
            }

            if (ammoIntoClip > 0)
            {
                ExecuteReload();
            }

            return;
        }

        // Facing stays locked while an attack is in progress, so the shot direction holds for the
        // pose.
        if (!this.midAttack)
            SetFacingDirection(inputManager.CurrentInputDirection);

        bool autoFire = SaveManager.GetAutoFireEnabled() || AutoFireOverrideForceEnabled;

        UpdateShadow();
        UpdateReload();
        // Fires when auto-fire is on or a direction is held, unless the do-not-attack input is
        // held.
        UpdateShooting((autoFire || inputManager.GetDirectionIsHeld()) && !this.DoNotAttackHeld);
        UpdateAbilities(inputManager.CurrentAbilityInputs);
        UpdateResources();
        UpdateOrbitals();
        UpdateBuffSprites();
        UpdateCharacterSize();
    }

    /// <summary>
    /// In PostDay any reload is forced to finish every frame without raising OnReloadComplete.
    /// Otherwise the method only acts while a reload timer is set.
    /// </summary>
    private void UpdateReload()
    {
        // Force end the current reload
        if (levelManager.CurrentLevelPhase == LevelPhase.PostDay)
        {
            ExecuteReload();
            return;
        }

        if (reloadStartTime < 0f)
            return;

        // For a 1.5 s reload started at 10.0, the reload is still running at 11.2 and finishes on
        // the first frame at 11.5 or later.
        bool reloading = Time.time - reloadStartTime < ReloadTime;
        Animator.SetBool(IS_RELOADING_ANIMATION_REFERENCE, reloading);

        if (reloading)
            return;


        ExecuteReload();
        OnReloadComplete.Invoke();
    }

    /// <summary>
    /// Refills the clip instantly and clears the timer and the animator flag; it raises no event.
    /// </summary>
    public void ExecuteReload()
    {
        ammoIntoClip = 0;
        reloadStartTime = -1f;
        Animator.SetBool(IS_RELOADING_ANIMATION_REFERENCE, false);
    }

    /// <summary>
    /// A size of 1.4 gives 0.4 extra and raises the body and the shadow by 0.2, so the unit grows
    /// upward. Sizes at or below 1 add no lift.
    /// </summary>
    private void UpdateCharacterSize()
    {
        float extraSize = Mathf.Max(0f, runManager.CharacterSheet.GetCharacterSize() - 1f);
        transform.localScale = Vector3.one * (runManager.CharacterSheet.GetCharacterSize());
        transform.position = baseLocalPosition + extraSize * 0.5f * Vector3.up;
        shadowTransform.localScale = Vector3.one * (runManager.CharacterSheet.GetCharacterSize());
        shadowTransform.localPosition = shadowBaseLocalPosition + extraSize * 0.5f * Vector3.up;
        RefreshColliderSize();
    }

    /// <summary>
    /// The cast assumes the unit collider is a CircleCollider2D. Lerp clamps its factor, so a bonus
    /// of 0 gives radius 0.3656, a bonus of 5 or more gives 0.2437, and 2.5 gives about 0.3047,
    /// before the transform scale is applied.
    /// </summary>
    private void RefreshColliderSize()
    {
        CircleCollider2D circleCollider = (CircleCollider2D)unitCollider;
        float addedSize = runManager.CharacterSheet.BonusCharacterSize / 5f;
        circleCollider.radius = Mathf.Lerp(0.3656198f, 0.24374653f, addedSize);
    }

    /// <summary>
    /// Sprites in warning mode ping-pong their alpha between 0 and 1, taking 0.25 s each way for a
    /// 0.5 s cycle. All other buff sprites stay fully opaque.
    /// </summary>
    private void UpdateBuffSprites()
    {
        foreach (var kvp in buffSpriteAssignedByID)
        {
            string id = kvp.Key;
            SpriteRenderer buff_sprite = kvp.Value;
            bool buff_warning = buffSpriteWarningStatesByID[id];

            float alpha_value = 1f;

            if (buff_warning)
            {
                float blink_oscillator_time = maxTimeSpentInAttack;
                alpha_value = Mathf.PingPong(Time.time / blink_oscillator_time, 1f);
            }

            buff_sprite.color = new Color(buff_sprite.color.r, buff_sprite.color.g, buff_sprite.color.b, alpha_value);
        }
    }

    /// <summary>
    /// The shadow exists only with Shadow Strike and always looks opposite to the current input
    /// direction.
    /// </summary>
    private void UpdateShadow()
    {
        bool shadow_unlock = runManager.CharacterSheet.HasShadowStrike;
        ShadowAnimator.gameObject.SetActive(shadow_unlock);
        ShadowAnimator.SetInteger(LOOK_DIRECTION_ANIMATION_REFERENCE, (int)InputManager.GetOppositeDirection(inputManager.CurrentInputDirection));
    }

    private void UpdateOrbitals()
    {
        // Update orbital recalibration
        if (currentOrbitals.Count != runManager.CharacterSheet.OrbitalCount || OrbitalRecalibrationRequested)
        {
            RecalibrateOrbitals();
            OrbitalRecalibrationRequested = false;
        }
    }

    /// <summary>
    /// Kills every existing orbital projectile, clears both lists, then creates OrbitalCount fresh
    /// ones from index 0. They are spread evenly: 4 orbitals get target angles 0, π/2, π and 3π/2.
    /// Does nothing if the sheet says recalibration is not required.
    /// </summary>
    private void RecalibrateOrbitals()
    {
        if (!runManager.CharacterSheet.OrbitalsRequireRecalibration) return;

        AssignedSpecialTags = null;

        for (int i = 0; i < currentOrbitals.Count; i++)
        {
            currentOrbitals[i].bullet.Die();
        }

        combatManager.ActiveOrbitals.Clear();
        currentOrbitals.Clear();

        for (int i = currentOrbitals.Count; i < runManager.CharacterSheet.OrbitalCount; i++)
        {
            AddOrbital(i);
        }

        float angleInterval = (2 * Mathf.PI) / currentOrbitals.Count;
        for (int i = 0; i < currentOrbitals.Count; i++)
        {
            currentOrbitals[i].SetTargetCatchupAngle(angleInterval * i);
        }
    }

    /// <summary>
    /// Each orbital is a new instance of the sheet's orbital projectile, fired north from the
    /// offset spawn point using the orbital stats. Knockback is then disabled and piercing
    /// maximised, and its index is recorded for the formation. Cube orbs take the CubeOrb sprite
    /// and start at zero scale.
    /// </summary>
    private void AddOrbital(int index)
    {
        var orbital = Instantiate(runManager.CharacterSheet.CurrentOrbital);

        orbital.IsOrb = true;
        orbital.UsesOrbitalSpeed = true;
        orbital.IsAbility = false;

        if (runManager.CharacterSheet.OrbsAreCubes)
        {
            var sprite = resourcesManager.GetAbilityPrefab("CubeOrb").GetComponent<SpriteRenderer>().sprite;
            orbital.SetSprite(sprite, 0.1f);
            orbital.transform.localScale = Vector3.zero;
        }

        Direction orbitalAttackDirection = Direction.North;
        Vector3 orbitalDirVector = InputManager.DirectionVectors[orbitalAttackDirection];

        orbital.Fire(orbitalAttackDirection, transform.position + orbitalDirVector * ProjectileOffset, runManager.CharacterSheet.OrbitalRange, runManager.CharacterSheet.OrbitalSpeed, runManager.CharacterSheet.OrbitalDamage);
        orbital.KnockbackDisabled = true;
        orbital.EnableMaxPiercing();
        orbital.GroupIndex = index;

        var movementScript = orbital.GetComponent<OrbitalMovementStyle>();
        movementScript.RotateWithOrbit = false;
        currentOrbitals.Add(movementScript);

        OnOrbitalCreated.Invoke(orbital);
    }

    /// <summary>
    /// Every TimeBetweenLevelUps seconds it grants ExperienceForNextLevelUp LevelUpsPerTick times.
    /// A value of 0 or less turns this off.
    /// </summary>
    private void UpdateRegularLeveling()
    {
        if (runManager.CharacterSheet.LevelUpsPerTick <= 0)
            return;

        if (Time.time - lastRegularLevelTime >= runManager.CharacterSheet.TimeBetweenLevelUps)
        {
            for (int i = 0; i < runManager.CharacterSheet.LevelUpsPerTick; i++)
                runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);

            lastRegularLevelTime = Time.time;
        }
    }

    /// <summary>
    /// Requires a Resource even for health regeneration. While resource or health is full its timer
    /// keeps resetting, so regeneration starts a full interval after the value drops: with a 2 s
    /// interval and spending at t = 10, the first tick comes at t = 12. An interval of 0 disables
    /// that tick.
    /// </summary>
    private void UpdateResources()
    {
        if (this.Resource == null) return;

        if (Resource.HasMaximumResource)
            ResetLastResourceTick();

        if (CurrentHealthPoints >= MaxHealthPoints)
            ResetLastHealthRegenTick();

        // Update player resources
        if (runManager.CharacterSheet.TimeBetweenResourceTicks > 0 && Time.time - lastResourceTickTime >= runManager.CharacterSheet.TimeBetweenResourceTicks)
        {
            this.Resource.ApplyTick();
            runManager.OnPlayerResourceRegenererated.Invoke();
            ResetLastResourceTick();
        }

        if (runManager.CharacterSheet.TimeBetweenHealthRegenTicks > 0 && Time.time - lastHealthRegenTickTime >= runManager.CharacterSheet.TimeBetweenHealthRegenTicks)
        {
            Heal(runManager.CharacterSheet.HealthRegenHeal);
            runManager.OnPlayerHealthRegenererated.Invoke();
            ResetLastHealthRegenTick();
        }
    }

    /// <summary>
    /// Public so other code can restart the resource regeneration interval.
    /// </summary>
    public void ResetLastResourceTick()
    {
        lastResourceTickTime = Time.time;
    }

    public void ResetLastHealthRegenTick()
    {
        lastHealthRegenTickTime = Time.time;
    }

    /// <summary>
    /// OnPlayerHealed fires after every heal, including regeneration ticks.
    /// </summary>
    public override void Heal(int value, bool silently = false)
    {
        base.Heal(value, silently);

        runManager.OnPlayerHealed.Invoke();
    }

    /// <summary>
    /// Skipped while a cast is locking input. Only the first slot that has input and can be
    /// activated manually fires each frame, and its cast time also blocks basic attacks through
    /// shouldAttack. numeric_inputs must cover every ability index.
    /// </summary>
    private void UpdateAbilities(bool[] numeric_inputs)
    {
        if (Time.time < castTimeUnlockTime)
            return;

        var abilities = runManager.CharacterSheet.Abilities;

        for (int i = 0; i < abilities.Length; i++)
        {
            var ability = runManager.CharacterSheet.GetAbilityForSlotIndex(i);
            if (ability != null && numeric_inputs[i] && ability.CanActivateAbilityManually)
            {
                ability.Activate(false, true, true);

                if (ability.HasCastTime)
                {
                    castTimeUnlockTime = Time.time + ability.CastTime;
                }
                LastAbilityUsedTime = Time.time;
                break;
            }
        }
    }

    /// <summary>
    /// Logs an error every frame when there is no ammo prefab. With an empty clip it only updates
    /// the animator bools.
    /// </summary>
    private void UpdateShooting(bool is_attacking)
    {
        if (CurrentAmmoPrefab == null)
        {
            Debug.LogError("Player has no current ammo");
            return;
        }

        if (ammoIntoClip >= ShotsPerClip && ShotsPerClip > 0)
        {
            ShadowAnimator.SetBool(IS_SHOOTING_ANIMATION_REFERENCE, this.midShadowAttack);
            Animator.SetBool(IS_SHOOTING_ANIMATION_REFERENCE, this.midAttack);
            return;
        }

        if (is_attacking && shouldAttack)
        {
            runManager.CharacterSheet.ShotsFired++;

            ExecuteAttack(inputManager.CurrentInputDirection);

            // Shadow Strike adds a reverse shot on every third shot: ShotsFired values 3, 6, 9 and
            // so on.
            if (runManager.CharacterSheet.ShotsFired % 3 == 0 && runManager.CharacterSheet.HasShadowStrike)
            {
                ExecuteAttack(InputManager.GetOppositeDirection(inputManager.CurrentInputDirection), true);
                lastShadowAttackTime = Time.time;
            }

            if (ShotsPerClip > 0)
            {
                // The shot that fills the clip starts the reload timer immediately.
                ammoIntoClip++;

                if (ammoIntoClip >= ShotsPerClip)
                {
                    reloadStartTime = Time.time;
                    OnReloadStarted.Invoke();
                }
            }
            
            lastAttackTime = Time.time;
        }

        // Attack animation is skipped when the animation is overridden, the controller lacks
        // IsShooting, or the player is blinded and the class does not animate attacks while
        // blinded.
        if (!AnimationOverriden && hasShootingParam && !(runManager.CharacterSheet.IsBlinded && !runManager.CharacterClass.ShouldAnimateAttacksWhileBlinded))
        {
            ShadowAnimator.SetBool(IS_SHOOTING_ANIMATION_REFERENCE, this.midShadowAttack);
            Animator.SetBool(IS_SHOOTING_ANIMATION_REFERENCE, this.midAttack);
        }
    }
    
    public void ExecuteAttack(Direction direction, bool from_talent = false, bool from_ability = false, bool knockback_disabled = false)
    {
        FireBasicAttack(direction, from_talent, from_ability, knockback_disabled);
    }

    /// <summary>
    /// Fires one basic attack volley. The sheet may redirect it to a random direction other than
    /// the intended one. Begin events are raised first, then each shot is either reported through
    /// the blinded event or spawned, configured and fired, and completion events follow.
    /// </summary>
    protected void FireBasicAttack(Direction fire_direction, bool from_talent = false, bool from_ability = false, bool knockback_disabled = false)
    {
        if ( UnityEngine.Random.value < runManager.CharacterSheet.RandomAttackDirectionChance )
        {
            List<Direction> forbidden_directions = new List<Direction>();
            forbidden_directions.Add(fire_direction);
            fire_direction = InputManager.GetRandomDirection(forbidden_directions);
        }

        if (!from_ability && !from_talent)
            OnManualBasicAttackBegun.Invoke();

        OnAnyBasicAttackBegun.Invoke();
        OnAnyBasicAttackInProgress.Invoke();

        int shot_count = ShotsPerBasicAttack;

        // Twin strike
        if (runManager.CharacterSheet.HasTwinStrikes && runManager.CharacterSheet.IsSecondHit)
        {
            shot_count++;
        }
        // Shot counts with no formation entry, such as 11 from a capped count plus twin strike,
        // use the circle layout with a random starting rotation.
        Vector2[] attack_formation = AttackFormations.ContainsKey(shot_count) ? AttackFormations[shot_count] : null;
        bool use_circle_formation = false;
        float circle_formation_offset = UnityEngine.Random.Range(0, Mathf.PI);

        if (attack_formation == null)
        {
            use_circle_formation = true;
        }

        // The cap applies after the formation is chosen, so fewer shots take only the first
        // entries of the original formation, while the circle spacing uses the capped count.
        shot_count = Mathf.Min(shot_count, CombatManager.RemainingAttacksThisFrame);

        for (int i = 0; i < shot_count; i++)
        {
            bool stretch_attack = runManager.CharacterClass.StretchedBasicAttacks;

            Vector3 direction = InputManager.DirectionVectors[fire_direction];

            // The local function captures i, shot_count and the direction, so each call computes
            // the spawn point for the current shot.
            Vector3 GetBulletPosition()
            {
                // Stretched attacks are scaled to Range, and their centre is pushed forward by
                // half the range.
                float extended_offset_value = stretch_attack ? (ProjectileOffset + Range / 2f) : ProjectileOffset;

                Vector3 direction_offset = direction * extended_offset_value;
                Vector3 orthogonal_offset = Vector2.zero;

                if (use_circle_formation)
                {
                    // With 11 shots the radius is 0.34 + 0.11 = 0.45, and the shots are spaced
                    // 2π/11 apart around the circle.
                    float offset_size = 0.34f + shot_count / 100f;

                    float angle = 2 * Mathf.PI / (float)shot_count * i;
                    float y = Mathf.Sin(angle + circle_formation_offset);
                    orthogonal_offset = new Vector2(Mathf.Cos(angle + circle_formation_offset), y) * offset_size;
                }
                else
                {
                    // Rotates a formation entry into world space: x along the firing direction and
                    // y along its orthogonal vector. The modulo keeps the index inside the array.
                    Vector2 direction_and_orthog = attack_formation[i % attack_formation.Length];
                    orthogonal_offset = InputManager.DirectionVectors[fire_direction] * direction_and_orthog.x + InputManager.OrthogonalVectors[fire_direction] * direction_and_orthog.y;
                }

                // The separation ratio scales the formation and circle offsets but not the forward
                // offset.
                orthogonal_offset *= runManager.CharacterSheet.ProjectileSeperationRatio;

                Vector3 pos = transform.position + direction_offset + orthogonal_offset;

                return pos;
            }

            // Blinded attacks spawn no projectile; listeners receive the position instead.
            if (runManager.CharacterSheet.IsBlinded)
            {
                OnBlindedBasicAttackBegun.Invoke(fire_direction, GetBulletPosition(), from_ability, from_talent);
            }
            else
            {
                Attack ammo = GetAmmoAttack();

                float attack_size = !stretch_attack ? BulletSize : Range;

                // A stretched attack lasts only as long as the attack pose.
                if (stretch_attack)
                    ammo.MaxDuration = timeSpentInAttack;

                ammo.IsAbility = false;
                ammo.IsBasicAttack = true;
                ammo.FromTalent = from_talent;
                ammo.FromAbility = from_ability;
                ammo.GroupIndex = i;

                // Assign special tags
                OnBasicAttackStarted.Invoke(ammo);

                // Assign size and colour of projectile
                ammo.transform.localScale = Vector3.one * attack_size;
                ammo.SetColor(runManager.CharacterSheet.BasicAttackColor);

                if (runManager.CharacterSheet.BasicAttacksAreFlowers)
                {
                    ammo.VisibleSpriteRenderer.sprite = flowerSprite;
                }

                // A random bright colour overrides the sheet colour set just above.
                if (runManager.CharacterSheet.BasicAttacksAreRandomColours)
                    ammo.SetColor(ColourManager.GetRandomBrightColor());

                if (runManager.CharacterClass.RotateAmmo)
                {
                    ammo.transform.Rotate(Vector3.forward * (InputManager.DirectionRotations[fire_direction] + AMMO_ROTATION_OFFSET));
                }
                else
                {
                    // Unrotated ammo expects a BoxCollider2D, which is widened by 100 across the
                    // firing axis: upward for east and west shots, sideways for north and south.
                    ammo.GetComponent<BoxCollider2D>().size += 100 * (fire_direction == Direction.East || fire_direction == Direction.West ? Vector2.up : Vector2.right);
                }

                // Assign pierce count of projectile
                if (!(ammo is Helper))
                {
                    // Helper ammo keeps its own piercing value.
                    ammo.SetPiercing(runManager.CharacterSheet.AttackPiercing);
                }

                // Fire the attack
                ammo.Fire(fire_direction, GetBulletPosition(), Range, ProjectileSpeed, BonusDamage);

                // Assign special properties of projectile
                ammo.KnockbackDisabled = knockback_disabled;

                if (ammo is Bullet bullet)
                {
                    // Hardcode since we can't easily make this conditional
                    if (runManager.CharacterClass.StretchedBasicAttackCollider)
                    {
                        bullet.SetColliderStretchSetting(ColliderStretchSetting.General);
                    }

                    // Forced orbital arrows turn each bullet into an orbiting one with the sheet's
                    // orbital delay.
                    if (runManager.CharacterSheet.ForceOrbitalArrows)
                    {
                        OrbitalMovementStyle.ApplyMovementStyleToBullet(bullet, runManager.CharacterSheet.GetOrbitalAttackDelay());
                    }
                }

                // Listeners see the projectile fully configured and in flight.
                OnBasicAttack.Invoke(ammo);
                MostRecentlyFiredBasicAttack = ammo;
            }
        }

        OnAnyBasicAttackPreComplete.Invoke();

        if (!from_ability && !from_talent)
            OnManualBasicAttackComplete.Invoke();

        OnAnyBasicAttackComplete.Invoke();
    }
    
    /// <summary>
    /// Each shot gets a new instance of the current ammo prefab with the player's allegiance, drawn
    /// at sorting order 7.
    /// </summary>
    private Attack GetAmmoAttack()
    {
        Attack result = Instantiate(CurrentAmmoPrefab);
        result.Allegiance = this.Allegiance;

        result.GetComponent<SpriteRenderer>().sortingOrder = 7;

        return result;
    }

    /// <summary>
    /// Spectral elites cannot be parried. A parry chance of 0.2 parries when the random roll is at
    /// most 0.2; the enemy is then knocked back, no damage is taken and false is returned. The
    /// knockback callback only reports completion if the night is still running.
    /// </summary>
    public bool TakeDamageFromEnemyCollision(int damage, EnemyUnit enemy_unit)
    {
        // Handle parry
        if (enemy_unit.EliteTrait != EliteTraitType.Spectral && UnityEngine.Random.value <= runManager.CharacterSheet.ParryChance)
        {
            enemy_unit.Knockback(runManager.CharacterSheet.ParryKnockbackPower, () => 
            {
                if (levelManager.NightInProgress)
                {
                    combatManager.OnParryKnockbackCompleted.Invoke(enemy_unit);
                }
            });

            runManager.OnPlayerParry.Invoke(enemy_unit);

            return false;
        }


        // The hit glow and the enemy-hit event happen before TryTakeDamage, so they occur even if
        // the damage is rejected.
        AddHitGlow(damage);

        OnDamageTakenFromEnemyUnit.Invoke(enemy_unit);
        MostRecentHittingEnemy = enemy_unit;

        bool r = TryTakeDamage(damage);

        // The killer is recorded only when this hit succeeded and left the unit dead.
        if (r && Dead)
        {
            runManager.SetKillingEnemy(enemy_unit);
        }

        return r;
    }

    /// <summary>
    /// While invincible, base damage is skipped but the hit still counts as successful, so
    /// ApplyPlayerDamageTaken runs either way.
    /// </summary>
    public override bool TryTakeDamage(int damage, Attack source = null, bool self_inflicted = false, StatusEffect status_effect_source = null)
    {
        bool success = false;
        if (!runManager.CharacterSheet.IsInvincible)
        {
            success = base.TryTakeDamage(damage, source, self_inflicted, status_effect_source);
        }
        else
        {
            success = true;
        }

        if (success)
        {
            runManager.ApplyPlayerDamageTaken(self_inflicted);
        }

        return success;
    }

    /// <summary>
    /// Base death handling runs only when runManager.KillPlayer accepts the death.
    /// </summary>
    public override void Die(bool self_inflicted)
    {
        // Unit override
        // Note: this applies for when the player dies while no enemies are on the field
        if (runManager.KillPlayer(false))
        {
            base.Die(self_inflicted);
        }
    }

    protected override void CreateDeathVisuals()
    {
        // Override so that the player doesn't appear after dying when no enemies have been killed
    }

    /// <summary>
    /// Spends resource by applying a negative change; does nothing without a Resource.
    /// </summary>
    public void UseResource(int value)
    {
        if (this.Resource == null) return;

        this.Resource.ChangeCurrentResource(-value);
    }

    /// <summary>
    /// Does nothing without a Resource.
    /// </summary>
    public void GainResource(int value)
    {
        if (this.Resource == null) return;

        this.Resource.ChangeCurrentResource(value);
    }

    /// <summary>
    /// Returns the first pooled sprite not lent to any buff, or null when all are in use.
    /// ContainsValue scans the dictionary for each candidate.
    /// </summary>
    private SpriteRenderer GetNextUnassignedBuffSprite()
    {
        for (int i = 0; i < playerBuffSprites.Count; i++)
        {
            if (!buffSpriteAssignedByID.ContainsValue(playerBuffSprites[i]))
            {
                return playerBuffSprites[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A buff id already shown is ignored, so its colour is not updated. If the pool is exhausted
    /// the buff gets no sprite and no entry.
    /// </summary>
    public void ActivateBuffSprite(Color color, string buff_id)
    {
        if (buffSpriteAssignedByID.ContainsKey(buff_id)) return;

        var buff_sprite = GetNextUnassignedBuffSprite();

        if (buff_sprite == null) return;

        buff_sprite.color = color;
        buff_sprite.gameObject.SetActive(true);

        buffSpriteAssignedByID.Add(buff_id, buff_sprite);
        buffSpriteWarningStatesByID.Add(buff_id, false);
    }

    /// <summary>
    /// Unknown ids are ignored; UpdateBuffSprites reads the flag every night frame.
    /// </summary>
    public void SetBuffSpriteWarningMode(string id, bool warning)
    {
        if (!buffSpriteAssignedByID.ContainsKey(id)) return;

        buffSpriteWarningStatesByID[id] = warning;
    }

    /// <summary>
    /// Hides the sprite and returns it to the pool by removing both dictionary entries.
    /// </summary>
    public void DeactivateBuffSprite(string buff_id)
    {
        if (!buffSpriteAssignedByID.ContainsKey(buff_id)) return;

        var buff_sprite = buffSpriteAssignedByID[buff_id];

        if (buff_sprite == null) return;

        buff_sprite.gameObject.SetActive(false);
        buffSpriteAssignedByID.Remove(buff_id);
        buffSpriteWarningStatesByID.Remove(buff_id);
    }

    /// <summary>
    /// Hides every pooled sprite and forgets all id assignments.
    /// </summary>
    private void DeactivateAllBuffLights()
    {
        for (int i = 0; i < playerBuffSprites.Count; i++)
        {
            playerBuffSprites[i].gameObject.SetActive(false);
        }

        buffSpriteAssignedByID.Clear();
    }

    /// <summary>
    /// Raised for unparried collision hits before the damage is applied.
    /// </summary>
    [NonSerialized]
    public EnemyUnitEvent OnDamageTakenFromEnemyUnit = new EnemyUnitEvent();
}
