/*
 * Base for combat units. Awake caches manager references, records the base scale, fills health and
 * makes sure a collider and a kinematic Rigidbody2D exist. Update keeps the animator's look
 * direction in step. Damage enters through TryTakeDamage, which records single-hit sources and
 * counts basic attacks; LoseHealthPoints then caps and applies the amount and either calls Die or
 * applies knockback. Die raises OnUnitDied, a UnityEvent carrying the unit, and hands over to
 * CreateDeathVisuals, which destroys the object and may spawn death particles.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// ================================
// FILE: UnitEvent.cs
// ================================

public class UnitEvent : UnityEvent<Unit> { }

// ================================
// FILE: Unit.cs
// ================================

public abstract class Unit : WorldObject
{
    // Stats
    public int BasicAttacksTaken = 0;
    /// <summary>
    /// Set by Die; LoseHealthPoints ignores every hit once it is true.
    /// </summary>
    public bool Dead = false;
    public bool AnimationOverriden = false;
    /// <summary>
    /// Cleared in every Update, so a true value lasts at most until this unit's next Update.
    /// </summary>
    public bool HitParticlesSpawnedThisFrame = false;

    /// <summary>
    /// Not serialized, so these only describe the current death and are not stored with the prefab
    /// or scene.
    /// </summary>
    [System.NonSerialized] public bool DeathWasSelfInflicted = false;
    [System.NonSerialized] public Attack DeathSource = null;

    // Settings and references  
    public abstract int MaxHealthPoints { get; }
    public abstract Allegiance Allegiance { get; }
    /// <summary>
    /// Filled to MaxHealthPoints by RefreshStats during Awake.
    /// </summary>
    public int CurrentHealthPoints = 0;

    // Animations  
    public Animator Animator;
    public const string LOOK_DIRECTION_ANIMATION_REFERENCE = "LookDirection";

    // Colliders  
    protected Collider2D unitCollider;
    protected Rigidbody2D unitRigidbody;

    // Damage sources and events  
    public List<Attack> DamageSources = new List<Attack>();
    public UnitEvent OnUnitDied = new UnitEvent();

    // References  
    protected RunManager runManager;
    protected ResourcesManager resourcesManager;
    protected CombatManager combatManager;
    protected GameEventsManager gameEventsManager;
    protected ChallengeManager challengeManager;
    /// <summary>
    /// Recorded in Awake from x; GetScale multiplies it by scaleMultiplier.
    /// </summary>
    protected float baseScale = 0;

    /// <summary>
    /// Time of the last accepted hit glow, used to limit glows to one per 0.15 seconds.
    /// </summary>
    private float lastHitTime = 0;

    public virtual float BasicAttackKnockbackPower { get { return 0.1f; } }
    public virtual float DeathParticlesScale { get { return 1f; } }
    /// <summary>
    /// Per-hit cap applied in LoseHealthPoints unless the source is non-damaging or ignores the
    /// cap.
    /// </summary>
    public virtual int MaxDamageTaken { get { return 500; } }
    public virtual int EffectiveMaxHealthPoints { get { return MaxHealthPoints; } }

    protected float spawnTime = -1;
    /// <summary>
    /// True only after Start has recorded a spawn time greater than zero.
    /// </summary>
    public bool Initialised => spawnTime > 0;

    public float scaleMultiplier { get; protected set; } = 1;

    protected abstract Direction FacingDirection { get; }
    /// <summary>
    /// Pending glow-removal timer, non-null while a hit glow is showing.
    /// </summary>
    TimedEvent hit_glow_timed_event;
    public Tween ScaleTween;

    // ------------------------
    // Awake/update/start
    // ------------------------

    protected override void Awake()
    {
        // Initialise manager references and cache
        base.Awake();
        runManager = Manager.Get<RunManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
        combatManager = Manager.Get<CombatManager>();
        gameEventsManager = Manager.Get<GameEventsManager>();
        challengeManager = Manager.Get<ChallengeManager>();
        // Taken before any scale tween, so it serves as the reference that scaleMultiplier
        // multiplies.
        baseScale = transform.localScale.x;

        // Stats + references
        RefreshStats();
        // RefreshStats has already run before these lookups, so an override of it cannot use
        // Animator, unitCollider or unitRigidbody.
        Animator = GetComponent<Animator>();
        unitCollider = GetComponent<Collider2D>();
        if (unitCollider == null)
        {
            // Falls back to a circle collider so Die always has a collider to disable.
            unitCollider = gameObject.AddComponent<CircleCollider2D>();
        }
        unitRigidbody = GetComponent<Rigidbody2D>();
        if (unitRigidbody == null)
        {
            unitRigidbody = gameObject.AddComponent<Rigidbody2D>();
            // Kinematic so physics forces do not move the unit; full kinematic contacts keep
            // collisions with kinematic and static bodies reported.
            unitRigidbody.isKinematic = true;
            unitRigidbody.useFullKinematicContacts = true;
        }

        // Set unit layer
        gameObject.layer = LayerMask.NameToLayer(UnitLayer);
    }

    /// <summary>
    /// Awake assigns the layer named here, so subclasses can put their units on another layer.
    /// </summary>
    protected virtual string UnitLayer { get { return "Unit"; } }

    protected override void Update()
    {
        // Perform updates
        base.Update();
        UpdateAnimator();
        HitParticlesSpawnedThisFrame = false;
    }

    protected virtual void UpdateAnimator()
    {
        // Change animation to face direction
        if (Animator != null && !AnimationOverriden)
        {
            // The enum's integer value is sent, so the animator's conditions must use the same
            // numbering as Direction.
            Animator.SetInteger(LOOK_DIRECTION_ANIMATION_REFERENCE, (int)FacingDirection);
        }
    }

    protected virtual void Start()
    {
        // Set spawn time
        spawnTime = Time.time;
    }

    public virtual void RefreshStats()
    {
        // Reset stats
        CurrentHealthPoints = MaxHealthPoints;
    }
    
    protected virtual bool hasHitGlow => true;

    protected void AddHitGlow(int damage)
    {
        if (!hasHitGlow)
            return; 

        // Hits less than 0.15 seconds apart get no new glow, matching the glow's length.
        if (Time.time - lastHitTime < 0.15f)
            return;

        // Cancels the earlier removal timer so it cannot clear the glow about to be applied.
        if (hit_glow_timed_event != null)
            gameEventsManager.KillTimedEvent(hit_glow_timed_event);
        // Damage/10 is rounded and clamped to 1..3: 4 damage gives 1, 18 gives 2, 100 gives 3.
        var glowPower = Mathf.Clamp(Mathf.RoundToInt(damage / 10f), 1, 3);
        ApplyGlowColour(Color.white, glowPower);
        hit_glow_timed_event = gameEventsManager.AddTimedEvent(0.15f);
        hit_glow_timed_event.OnTimedEventEnded.AddListener(OnHitGlowTimedEventEnded);
        lastHitTime = Time.time;
    }

    private void OnHitGlowTimedEventEnded(TimedEvent timed_event)
    {
        hit_glow_timed_event = null;
        RemoveGlowColour();
        // Unsubscribes so this handler is not called again by the same event object.
        timed_event.OnTimedEventEnded.RemoveListener(OnHitGlowTimedEventEnded);
    }

    public virtual void CloneStats(Unit target)
    {
        // Clone current stats
        CurrentHealthPoints = target.CurrentHealthPoints;
    }

    // ------------------------
    // Damage
    // ------------------------

    public virtual bool CanBeHitFromSource(Attack source)
    {
        // Check if hit is invalid
        return true;
    }

    public virtual bool CanBeHitFromDirection(Direction direction)
    {
        // Check if hit is invalid
        return true;
    }

    public virtual bool TryTakeDamage(int damage, Attack source = null, bool self_inflicted = false, StatusEffect status_effect_source = null)
    {
        // Sources that can hit repeatedly are neither recorded nor counted, so DamageSources only
        // lists single-hit sources that have landed.
        if (source != null && !source.CanHitSameTargetMultipleTimes)
        {
            // Hit by source - Add to damage sources
            DamageSources.Add(source);
            if (source.IsBasicAttack)
            {
                BasicAttacksTaken++;
            }
        }

        // Lose health points
        return LoseHealthPoints(damage, source, status_effect_source);
    }

    public virtual void SetCurrentHealth(int new_value, Attack source = null)
    {
        // Set current health points
        CurrentHealthPoints = new_value;
    }

    public virtual float GetScale() { return baseScale * scaleMultiplier; }
    public virtual Tween SetScaleMultiplier(float scale_ratio, float scale_duration = 0.5f)
    {
        // Stored right away, so GetScale reports the final value while a tween is still running.
        scaleMultiplier = scale_ratio;
        // A zero or negative duration scales all axes at once and returns null, leaving ScaleTween
        // untouched.
        if (scale_duration <= 0)
        {
            transform.localScale = Vector3.one * GetScale();
            return null;
        }
        // DOScale with a float scales all three axes to GetScale(); the completion callback clears
        // ScaleTween.
        ScaleTween = transform.DOScale(GetScale(), scale_duration);
        ScaleTween.onComplete += () => { ScaleTween = null; };
        return ScaleTween;
    }

    public bool LoseHealthPoints(int damage, Attack source = null, StatusEffect status_effect_source = null)
    {
        // Returns false only for a dead unit; every other call returns true, even when damage ends
        // up 0.
        if (Dead)
            return false;
        // With no source, or a damaging source that does not ignore the cap, damage is capped: 800
        // becomes 500 by default.
        if (source == null || (source.Damaging && !source.IgnoreMaximumDamage))
        {
            // Limit damage to max damage taken
            damage = Mathf.Min(damage, MaxDamageTaken);
        }
        // Non-damaging sources deal nothing but still reach the knockback branch below.
        if (source != null && !source.Damaging)
            damage = 0;

        // Deal damage
        CurrentHealthPoints = Mathf.Max(0, CurrentHealthPoints - damage);
        if (CurrentHealthPoints <= 0)
        {
            // Die
            DeathSource = source;
            // Health has reached 0; knockback is skipped, and DeathSource keeps the killing attack
            // or null.
            Die(false);
        }
        else
        {
            // Visuals
            ApplyKnockback(source, status_effect_source);
        }

        return true;
    }

    protected virtual void ApplyKnockback(Attack source, StatusEffect status_effect_source = null)
    {
        // A null source always knocks back; any other source does so unless its knockback is
        // disabled.
        if (source == null || !source.KnockbackDisabled)
            Knockback(BasicAttackKnockbackPower);
    }

    public virtual void Knockback(float distance = KNOCKBACK_DISTANCE, UnityAction on_complete = null)
    {
        if (distance == 0)
            return;
        // The distance argument only decides whether this runs; any non-zero value shakes for
        // BasicAttackKnockbackPower seconds with strength 0.1.
        transform.DOShakePosition(BasicAttackKnockbackPower, 0.1f);
    }

    // ------------------------
    // Healing
    // ------------------------

    public virtual void Heal(int value, bool silent = false)
    {
        // Restore health points
        CurrentHealthPoints = Mathf.Clamp(CurrentHealthPoints + value, 0, EffectiveMaxHealthPoints);
        // Health was clamped to 0..EffectiveMaxHealthPoints above, so a negative value lowers
        // health but never calls Die.
        if (!silent)
            AddHealingParticles();
    }

    public const float KNOCKBACK_DISTANCE = 1f;
    public const float KNOCKBACK_DURATION = 0.5f;

    float lastHealingParticlesShowTime = 0;
    const float MINIMUM_TIME_BETWEEN_HEALING_PARTICLES = 0.25f;
    public void AddHealingParticles()
    {
        if (SaveManager.GetEnemyVFXDisabled())
            return;
        // At most one healing effect every 0.25 seconds.
        if (Time.time - lastHealingParticlesShowTime < MINIMUM_TIME_BETWEEN_HEALING_PARTICLES)
            return;
        // The effect is placed on the unit and parented to it, so it follows the unit's movement.
        var particles = resourcesManager.GetParticleSystem("HealingParticles");
        ((Component)particles).transform.position = transform.position;
        ((Component)particles).transform.SetParent(transform);
        lastHealingParticlesShowTime = Time.time;
    }

    public virtual void Die(bool self_inflicted)
    {
        // Disable collider and set killed flag
        unitCollider.enabled = false;
        // Set before OnUnitDied is invoked, so listeners already see the unit as dead.
        Dead = true;
        DeathWasSelfInflicted = self_inflicted;
        OnUnitDied.Invoke(this);
        // Cleared after listeners run, so they can still read the sources that hit.
        DamageSources.Clear();

        // Start death particle system
        CreateDeathVisuals();
    }

    protected virtual void CreateDeathVisuals()
    {
        // Destroy takes effect at the end of the frame, so the transform and layer read below are
        // still valid.
        Destroy(gameObject);
        if (SaveManager.GetEnemyVFXDisabled())
            return;
        GameObject particle_system_object = Instantiate(resourcesManager.DeathParticles);
        particle_system_object.transform.position = transform.position;
        particle_system_object.transform.localScale = Vector3.one * DeathParticlesScale;
        // Parented to the unit's parent so the particles outlive the destroyed unit.
        particle_system_object.transform.SetParent(transform.parent);
        particle_system_object.layer = gameObject.layer;
    }

    // ------------------------
    // Movement
    // ------------------------

    public virtual void SetFacingDirection(Direction direction)
    {
        
    }
}
