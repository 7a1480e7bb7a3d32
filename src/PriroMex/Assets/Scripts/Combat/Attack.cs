/*
 * Base behaviour for every attack object. Awake finds the managers, ensures a collider and a
 * kinematic Rigidbody2D exist, records creation time and night, and detaches follow transforms.
 * Update then enforces MaxDuration, resizes orbs and carries those transforms along. Contact with
 * a living enemy of another allegiance goes through OnUnitCollision, which deals Damage, counts
 * hits and kills, and raises the collided, hit and kill events, all capped by a per-frame callback
 * budget on CombatManager. Contact with a strikable attack instead registers a strike on that
 * attack. Die raises the destroyed events once and hands over to DieInstant, which releases trail
 * particles and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using LeTai.TrueShadow;
using Febucci.UI;

public abstract class Attack : WorldObject
{
    public List<string> Tags = new List<string>();
    public AttackEvent OnAttackDied = new AttackEvent();
    public AttackHitEvent OnUnitDamaged = new AttackHitEvent();
    public AttackHitEvent OnUnitKilled = new AttackHitEvent();
    public AttackHitEvent OnAttackCollided = new AttackHitEvent();
    public UnityEvent<Attack, Attack> OnAttackStruck = new UnityEvent<Attack, Attack>(); //ATTACK BEING STRUCK, ATTACK STRUCK BY
    /// <summary>
    /// Not serialized, so every instance, including one made by Instantiate, starts with its own
    /// empty event rather than copied listeners.
    /// </summary>
    [System.NonSerialized] public AttackEvent OnAttackDestroyed = new AttackEvent();
    [System.NonSerialized] public AttackEvent OnAttackDestroyedLate = new AttackEvent();
    public List<Attack> StrikeSources = new List<Attack>();

    public AttackMovementStyle MovementStyle { get; private set; }

    public SpriteRenderer VisibleSpriteRenderer;
    public ParticleSystem TrailParticles;
    public ParticleSystem OnHitParticles;
    public GameObject OnDeathParticles;

    public string Reference;
    public bool IgnoreDamageInstance;
    
    /// <summary>
    /// Stays -1 until SetPiercing first runs, then keeps that first value while Piercing changes.
    /// </summary>
    public int OriginalPiercing = -1;
    public bool IsAbility = true;
    public bool Dead { get; private set; }
    public int TimesStruck;
    protected int BonusDamage;
    public int Piercing;
    public bool IgnoreMaximumDamage;
    public int PrismsPassedThrough;

    public Ability SourceAbility;
    public bool IsBasicAttack;
    public bool UsesOrbitalSpeed;
    public bool IsOrb;
    public bool IsOrbital;
    public bool KnockbackDisabled;

    public bool FromTalent;
    public bool FromAbility;
    public bool FromTalentOrAbility => FromTalent || FromAbility;
    public bool IsSilent;
    public float BonusLifestealChance;
    public int MostRecentDamageDealt;
    public bool MostRecentCrit;
    public float MaxDuration = -1.0f;
    public EnemyUnit MostRecentEnemyHit;
    public bool MostRecentHitIsSilent;
    /// <summary>
    /// Incremented in OnUnitCollision before OnUnitKilled fires, so listeners see a count that
    /// includes the current kill.
    /// </summary>
    public int KillCount;
    public float KnockbackOverride = -1f;
    /// <summary>
    /// Example: with a per-pierce multiplier of 0.8 and two pierces, the power term is 0.64, and
    /// KnockbackBonusMultiplier is added on top.
    /// </summary>
    public float KnockbackMultiplier => KnockbackBonusMultiplier + Mathf.Pow(runManager.CharacterSheet.BasicAttackPierceKnockbackMultiplier, timesPierced);

    public float CritChanceOverride = -1.0f;
    public int GroupIndex;
    public int NightCreated;
    public Vector3 MostRecentContactPoint;
    public int OtherAttacksStruck;

    public bool Damaging => Damage > 0;
    /// <summary>
    /// Derived from BonusDamage on each read. Orbs ignore it and use the sheet's OrbitalDamage.
    /// Basic attacks shrink per pierce, e.g. bonus 10, multiplier 0.5, pierced once gives 5.
    /// Mathf.RoundToInt rounds .5 to the even integer.
    /// </summary>
    public virtual int Damage
    {
        get
        {
            if (DisableDamage) return 0;

            float damageFactor = 1f;

            if (IsOrb) return runManager.CharacterSheet.OrbitalDamage;
            else if (IsBasicAttack) damageFactor = Mathf.Pow(runManager.CharacterSheet.BasicAttackPierceDamageMultiplier, timesPierced);

            return Mathf.RoundToInt(damageFactor * BonusDamage);
        }
    }

    public bool CanHaveBasicAttackStriker;
    public bool CanHaveAbilityStriker = true;
    public bool CanHaveOrbitalStriker;

    private float creationTime;

    protected bool pendingColliderRestart;
    protected bool colliderOverrideUseDirectionalHeight;
    protected float colliderSizeOverride = -1.0f;

    private bool trailParticlesRemoved;

    protected int timesPierced;
    protected float originalSize;
    protected float originalTrailRendererWidth;
    public float TrailRendererWidthOverride = -1.0f;

    public Rigidbody2D attackRigidbody { get; private set; }
    protected Collider2D attackCollider;
    protected RunManager runManager;
    protected CombatManager combatManager;
    protected LevelManager levelManager;
    protected TrailRenderer trailRenderer;
    private Animator animator;

    public List<Transform> UnchildedFollowTransforms = new List<Transform>();
    private List<Vector3> unchildedFollowTransformOffsets = new List<Vector3>();
    public float KnockbackBonusMultiplier = 0.0f;
    public bool CanHitSameTargetMultipleTimes = false;
    public int HitCount = 0;

    /// <summary>
    /// Minimum gap between ability strikes on the same bullet, tracked through that bullet's
    /// LastStrikeTime.
    /// </summary>
    private const float TIME_BETWEEN_STRIKES = 0.5f;
    public float LastStrikeTime = -1.0f;
    public bool HasBeenProtected;

    public bool DisableDamage;
    private bool onHitParticlesSpawned;
    public bool Initialised;
    [System.NonSerialized] public Allegiance Allegiance;

    protected virtual void CreateCollider() => attackCollider = gameObject.AddComponent<BoxCollider2D>();

    public void ToggleCollision(bool enable) => attackCollider.enabled = enable;
    /// <summary>
    /// Sets Piercing to 1000, and also records 1000 as OriginalPiercing if no value was set yet.
    /// </summary>
    public void EnableMaxPiercing() => SetPiercing(1000);

    public void SetPiercing(int value)
    {
        if (OriginalPiercing < 0) OriginalPiercing = value;
        Piercing = value;
    }

    public Color GetPrimaryColor() => defaultSpriteRenderer.color;

    private bool callbacksFired;

    /// <summary>
    /// Attacks are moved under the environment's GameParent. A missing collider is created through
    /// the overridable CreateCollider. A missing Rigidbody2D is added as kinematic with full
    /// kinematic contacts, so collisions with other kinematic and static bodies still raise
    /// OnCollisionEnter2D.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        runManager = Manager.Get<RunManager>();
        combatManager = Manager.Get<CombatManager>();
        levelManager = Manager.Get<LevelManager>();

        transform.SetParent(Manager.Get<EnvironmentManager>().GameParent.transform);

        attackCollider = GetComponent<Collider2D>();
        if (attackCollider == null) CreateCollider();

        attackRigidbody = GetComponent<Rigidbody2D>();
        if (attackRigidbody == null)
        {
            attackRigidbody = gameObject.AddComponent<Rigidbody2D>();
            attackRigidbody.isKinematic = true;
            attackRigidbody.useFullKinematicContacts = true;
        }

        animator = GetComponent<Animator>();

        // The default Reference is the object name without Unity's (Clone) suffix, e.g.
        // Wave(Clone) becomes Wave.
        if (string.IsNullOrEmpty(Reference)) Reference = gameObject.name.Replace("(Clone)", "");

        creationTime = Time.time;
        NightCreated = levelManager.CurrentNight;

        // Only non-ability attacks scale trail particles by the player's BulletSize;
        // CreateOnHitParticles applies the same rule.
        if(TrailParticles != null && !IsAbility)
        {
            var mainModule = TrailParticles.main;
            mainModule.startSizeMultiplier *= runManager.PlayerInstance.BulletSize;

            var shapeModule = TrailParticles.shape;
            shapeModule.radius *= runManager.PlayerInstance.BulletSize;
        }

        trailRenderer = GetComponentInChildren<TrailRenderer>();
        if (trailRenderer != null) originalTrailRendererWidth = trailRenderer.startWidth;
        // Baseline scale for UpdateSize and for the SetSprite ratio; only the x component is read.
        originalSize = transform.localScale.x;

        // An attack whose Initialised flag is already set keeps its current layer instead of being
        // reset to Attack.
        if (!Initialised) gameObject.layer = LayerMask.NameToLayer("Attack");

        // Follow transforms are moved to the attack's parent and their world offset is stored.
        // Update reapplies that offset each frame, so they track the attack's position without
        // inheriting its rotation or scale.
        for (int i = 0; i < UnchildedFollowTransforms.Count; i++)
        {
            var transformToUncharge = UnchildedFollowTransforms[i];
            transformToUncharge.SetParent(transform.parent);
            unchildedFollowTransformOffsets.Add(transformToUncharge.position - transform.position);
        }

        Initialised = true;
    }

    /// <summary>
    /// Subscribes to the end of night; DieInstant removes this listener so a destroyed attack is
    /// not called later.
    /// </summary>
    public void SetDieOnNightEnd()
    {
        levelManager.OnNightComplete.AddListener(DieFromEndOfNight);
    }

    /// <summary>
    /// The run-level notice is raised after Die, once the destroyed events have already run.
    /// </summary>
    private void DieFromEndOfNight()
    {
        Die();
        runManager.OnAttackDiedAtEndOfNight.Invoke(this);
    }

    public void SetStrikable()
    {
        gameObject.layer = LayerMask.NameToLayer("StrikableAttack");
    }

    public void SetMovementStyle(AttackMovementStyle movement_style)
    {
        if (MovementStyle != null) Destroy(MovementStyle);
        MovementStyle = movement_style;
    }

    /// <summary>
    /// A negative MaxDuration means no time limit; otherwise Die runs once the age, measured from
    /// creationTime set in Awake, exceeds it.
    /// </summary>
    protected override void Update()
    {
        if (MaxDuration >= 0.0f && Time.time - creationTime > MaxDuration) Die();

        UpdateSize();

        for (int i = 0; i < UnchildedFollowTransforms.Count; i++)
        {
            UnchildedFollowTransforms[i].transform.position = transform.position + unchildedFollowTransformOffsets[i];
        }
    }

    /// <summary>
    /// Orbs are rescaled from originalSize every frame, so a change to OrbitalSize shows at once,
    /// e.g. originalSize 1 and OrbitalSize 1.5 give scale 1.5.
    /// </summary>
    protected virtual void UpdateSize()
    {
        if(TrailRendererWidthOverride > 0.0f) trailRenderer.startWidth = originalTrailRendererWidth * TrailRendererWidthOverride;

        if (IsOrb)
        {
            if (trailRenderer != null)
            {
                trailRenderer.startWidth = originalTrailRendererWidth * runManager.PlayerInstance.OrbitalSize;
            }

            transform.localScale = originalSize * runManager.PlayerInstance.OrbitalSize * Vector3.one;
        }
    }

    /// <summary>
    /// After the new sprite is set, the Animator and the trail particles are destroyed. A positive
    /// ratio multiplies the baseline size; zero or negative leaves it unchanged.
    /// </summary>
    public override void SetSprite(Sprite sprite, float original_scale_ratio = -1)
    {
        base.SetSprite(sprite, original_scale_ratio);

        if(animator != null)
        {
            Destroy(animator);
        }

        if(TrailParticles != null)
        {
            Destroy(TrailParticles.gameObject);
        }

        if(original_scale_ratio <= 0) return;
        originalSize *= original_scale_ratio;
    }

    public void OverrideOriginalScale(float scale) => originalSize = scale;

    private int strikableAttackLayer => LayerMask.NameToLayer("StrikableAttack");
    private int enemyUnitLayer => LayerMask.NameToLayer("EnemyUnit");

    /// <summary>
    /// Contact with a live, initialised unit on the enemy layer ends here whatever the allegiance,
    /// but only a different allegiance takes damage. Any other contact can only be a strike, which
    /// needs the class's strikable-attacks flag and a collider on the StrikableAttack layer.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        var collisionObjectLayer = collision.collider.gameObject.layer;

        if(collisionObjectLayer == enemyUnitLayer)
        {
            var unit = collision.collider.GetComponent<Unit>();
            if (unit != null && !unit.Dead && unit.Initialised)
            {
                if (unit.Allegiance != Allegiance) OnUnitCollision(unit, collision.contacts[0].point);
                return;
            }
        }

        if (!runManager.CharacterClass.HasStrikableAttacks) return;

        if (collisionObjectLayer != strikableAttackLayer) return;
        var bullet = collision.collider.GetComponent<Bullet>();

        // The struck bullet decides which kinds of strikers it accepts; an attack that is not an
        // ability, basic attack or orbital never strikes.
        if (!IsAbility && !IsBasicAttack && !IsOrbital) return;
        if (IsAbility && !bullet.CanHaveAbilityStriker) return;
        if (IsBasicAttack && !bullet.CanHaveBasicAttackStriker) return;
        if (IsOrbital && !bullet.CanHaveOrbitalStriker) return;
        // Ability strikes on the same bullet are limited to one per 0.5 seconds through its
        // LastStrikeTime.
        if (IsAbility && Time.time - bullet.LastStrikeTime < TIME_BETWEEN_STRIKES) return;

        if (bullet != null && bullet.CanBeStruck(this))
        {
            OtherAttacksStruck++;

            bullet.StrikeSources.Add(this);
            bullet.TimesStruck++;

            combatManager.OnAttackStruck.Invoke(bullet, this);
            bullet.OnAttackStruck.Invoke(bullet, this);

            bullet.LastStrikeTime = Time.time;
        }
    }

    /// <summary>
    /// Orbitals may strike the same attack repeatedly; any other striker counts once, since
    /// StrikeSources keeps every source added in OnCollisionEnter2D.
    /// </summary>
    protected virtual bool CanBeStruck(Attack attack) => IsOrbital || !StrikeSources.Contains(attack);

    /// <summary>
    /// OnAttackCollided fires before damage. Hit events fire only when TryTakeDamage reports
    /// success, and kill events whenever the unit is dead afterwards. HitCount and KillCount rise
    /// even when the per-frame callback budget is used up, but the events are then skipped. The
    /// budget counter goes up once per call.
    /// </summary>
    public virtual void OnUnitCollision(Unit u, Vector3 contact_point)
    {
        MostRecentContactPoint = contact_point;

        if (CombatManager.CanExecuteMoreAttackCallbacksThisFrame)
        {
            OnAttackCollided.Invoke(this, u);
        }

        if (u.TryTakeDamage(Damage, this))
        {
            // Skips particles when the unit already spawned some this frame, so several attacks
            // landing together show one effect.
            if(!u.HitParticlesSpawnedThisFrame)
            {
                CreateOnHitParticles(contact_point);
            }

            HitCount++;

            if (CombatManager.CanExecuteMoreAttackCallbacksThisFrame)
            {
                OnUnitDamaged.Invoke(this, u);
                combatManager.OnAttackHit.Invoke(this);
                combatManager.OnAttackHitEnemy.Invoke(this, u);
            }
        }

        if (u.Dead)
        {
            KillCount++;
            if (CombatManager.CanExecuteMoreAttackCallbacksThisFrame)
            {
                combatManager.OnAttackKilled.Invoke(this, u);
                OnUnitKilled.Invoke(this, u);
            }
        }

        CombatManager.AttackHitCallbacksThisFrame++;
    }

    /// <summary>
    /// Spawns at most once in the attack's lifetime, because the flag is never cleared, and not at
    /// all when enemy VFX are disabled.
    /// </summary>
    protected void CreateOnHitParticles(Vector3 collision_point)
    {
        if (onHitParticlesSpawned) return;

        if(OnHitParticles == null) return;
        if (SaveManager.GetEnemyVFXDisabled()) return;

        onHitParticlesSpawned = true;

        var particles = Instantiate(OnHitParticles);
        particles.transform.position = collision_point;

        if (!IsAbility)
        {
            var mainModule = particles.main;
            mainModule.startSizeMultiplier *= runManager.PlayerInstance.BulletSize;

            var shapeModule = particles.shape;
            shapeModule.radius *= runManager.PlayerInstance.BulletSize;
        }
    }

    /// <summary>
    /// The base Fire ignores its arguments and only raises the fire callbacks.
    /// </summary>
    public virtual void Fire(Direction direction, Vector2 position, float range, float speed, int bonus_damage) => ExecuteFireCallbacks();

    /// <summary>
    /// Keeps OnAttackFired and OnAttackPostFired to one round per attack; a second call logs an
    /// error and returns.
    /// </summary>
    public void ExecuteFireCallbacks()
    {
        if(callbacksFired)
        {
            Debug.LogError("Callbacks being double fired");
            return;
        }

        combatManager.OnAttackFired.Invoke(this);
        combatManager.OnAttackPostFired.Invoke(this);

        callbacksFired = true;
    }

    /// <summary>
    /// Event order is the attack's own OnAttackDestroyed, then CombatManager's, then
    /// OnAttackDestroyedLate, then DieInstant. The Dead check keeps these to one round per attack,
    /// but death particles are created before that check on every call.
    /// </summary>
    public virtual void Die()
    {
        CreateDeathParticles();

        if (!Dead)
        {
            OnAttackDestroyed.Invoke(this);
            combatManager.OnAttackDestroyed.Invoke(this);
            OnAttackDestroyedLate.Invoke(this);

            DieInstant();
        }
    }

    public void CreateDeathParticles()
    {
        if(SaveManager.GetEnemyVFXDisabled()) return;

        if (OnDeathParticles != null)
        {
            var particles = Instantiate(OnDeathParticles);
            particles.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Unparents the trail particles and stops their looping so particles already emitted can
    /// finish after the attack is gone, with a DestroyAfterTIme component timed from that system.
    /// The flag is set even when there are no trail particles.
    /// </summary>
    protected void RemoveTrailParticles()
    {
        if (TrailParticles != null && !trailParticlesRemoved) //Attack trail particles
        {
            TrailParticles.loop = false;
            TrailParticles.transform.SetParent(null);
            TrailParticles.gameObject.AddComponent<DestroyAfterTIme>().AssignTimeFromParticleSystem(TrailParticles);
        };

        trailParticlesRemoved = true;
    }

    /// <summary>
    /// Can also be called directly, which skips the destroyed events of Die. Dead is set after
    /// Destroy is requested, and Unity carries out Destroy at the end of the frame.
    /// </summary>
    protected virtual void DieInstant()
    {
        if (Dead) return;

        RemoveTrailParticles();

        combatManager.OnAttackDestroyedInstant.Invoke(this);
        levelManager.OnNightComplete.RemoveListener(DieFromEndOfNight);
        ExecuteDestroy();
        Dead = true;
    }

    /// <summary>
    /// Follow transforms were unparented in Awake, so they have to be destroyed separately.
    /// </summary>
    private void ExecuteDestroy()
    {
        Destroy(gameObject);
        for (int i = 0; i < UnchildedFollowTransforms.Count; i++)
        {
            Destroy(UnchildedFollowTransforms[i].gameObject);
        }
    }

    /// <summary>
    /// Damage reads BonusDamage on every access, so these changes apply from the next hit.
    /// </summary>
    public void AdjustBonusDamage(int adjustment) => BonusDamage += adjustment;
    public void SetBonusDamage(int bonus_damage) => BonusDamage = bonus_damage;
}

/// <summary>
/// Carries the attack and the unit it hit; the OnUnitHit and OnUnitKilled handlers of
/// PotionWaveAbility match this signature.
/// </summary>
public class AttackHitEvent : UnityEvent<Attack, Unit>
{
}
