/*
 * Abstract base for enemy units. It derives speed, health, weight, scale and collision damage from
 * each subclass's base values, the LevelManager's run-wide bonuses, an optional elite trait and
 * per-instance overrides. FixedUpdate moves the rigidbody one step per physics tick: along the
 * travel direction with a bob, toward a sticky attack, or not at all while a movement-override
 * tween runs. Update runs the timed effects: status effects, regeneration, heal novas, apples and
 * one-shot level modifiers. TryTakeDamage runs every incoming hit through a fixed chain of checks
 * and modifiers before the base Unit applies it. The LevelManager reference is cached in Awake,
 * because Start and the stat getters read it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using DG.Tweening;
using System.Linq;
using System;
using UnityEngine.EventSystems;

public abstract class EnemyUnit : Unit
{
    /// <summary>
    /// Defaults to South. DistanceTravelled, the bob direction, hit-direction checks and knockback
    /// all read it, so change it only through SetFacingDirection, which also updates the base Unit.
    /// </summary>
    public Direction currentFaceDirection { get; protected set; } = Direction.South;

    /// <summary>
    /// Converts internal speed to the displayed number, so 0.65 shows as 65. DistanceFromPlayer
    /// also returns this value when no player instance exists.
    /// </summary>
    public const float MOVEMENT_SPEED_DISPLAY_MULTIPLIER = 100f;

    /// <summary>
    /// Invoked from TryTakeDamage only when damage was actually taken and the hit had a non-null
    /// Attack source.
    /// </summary>
    public AttackEvent OnDamageTakenFromAttack = new AttackEvent();

    /// <summary>
    /// While true, CurrentTravelDirection swaps to confusedFaceDirection, which flips the enemy
    /// back and forth.
    /// </summary>
    [HideInInspector] public bool Confused;
    /// <summary>
    /// Counts only changes from not confused to confused in SetConfused, so setting true twice in a
    /// row counts once.
    /// </summary>
    public int ConfusionCount;
    /// <summary>
    /// -1 means not rolled yet. confusedFaceDirection fills it lazily with a random value in [0,
    /// 0.5] so confused enemies do not all flip in step.
    /// </summary>
    private float confusionTimeOffset = -1f;
    
    [HideInInspector] public bool Stunned;
    [HideInInspector] public bool Feared;
    [HideInInspector] public bool Shrunk;
    /// <summary>
    /// None means not elite, and IsElite is derived from this field. Set it through SetToEliteTrait
    /// so visuals and stats refresh with it.
    /// </summary>
    [HideInInspector] [NonSerialized] public EliteTraitType EliteTrait = EliteTraitType.None;
    public bool Wounded;
    
    /// <summary>
    /// UpdateStatusEffects walks this list from the end, which keeps the loop valid if a Remove
    /// call takes its own entry out.
    /// </summary>
    public List<StatusEffect> CurrentStatusEffects = new List<StatusEffect>();

    /// <summary>
    /// SpawnUnit and CloneStats hand this same list instance to other enemies, so adding a tag to
    /// one affects every enemy that shares it.
    /// </summary>
    public List<string> AbilityTags = new List<string>();
    /// <summary>
    /// Incremented at the end of every TryTakeDamage call that gets past the shield step. The
    /// after-first-hit speed bonus and the Wraith knockback gate read it.
    /// </summary>
    public int HitsTaken;
    /// <summary>
    /// The speed ratios are added to the elite factor in movementSpeedMultiplier. A Speedy elite
    /// with no level elite bonus moves at 1 + 0.35 = 1.35 times normal speed.
    /// </summary>
    public const float GIGANTIC_ELITE_TRAIT_SPEED_RATIO = -0.25f;
    public const float METALLIC_ELITE_TRAIT_SPEED_RATIO = -0.25f;
    public const float INFESTED_ELITE_TRAIT_SPEED_RATIO = -0.1f;
    public const float SPEEDY_ELITE_TRAIT_SPEED_RATIO = 0.35f;
    public const float CHROMATIC_ELITE_TRAIT_SPEED_RATIO = 0.2f;
    /// <summary>
    /// The weight ratios multiply BaseWeight in Weight, and Knockback divides its distance by that
    /// weight.
    /// </summary>
    private const float METALLIC_ELITE_WEIGHT_RATIO = 2f;
    private const float GIGANTIC_ELITE_WEIGHT_RATIO = 1.5f;
    private const float SPEEDY_ELITE_WEIGHT_RATIO = 0.75f;
    private const float CHROMATIC_ELITE_WEIGHT_RATIO = 0.5f;
    /// <summary>
    /// Added to the elite factor in healthMultiplier. Gigantic also gets the non-speed ratio, so it
    /// gains 0.5 + 0.25 in total.
    /// </summary>
    public const float GIGANTIC_ELITE_TRAIT_HEALTH_INCREASE_RATIO = 0.5f;
    public const float NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO = 0.25f;
    private const int ELITE_DAMAGE_BONUS = 5;
    public const int GIGANTIC_HEALTH_FLAT_INCREASE = 5;

    /// <summary>
    /// Multiplies the whole speed multiplier. SetSlow keeps it within [0.25, 2].
    /// </summary>
    public float StatusEffectMovementSpeedMultiplier = 1f;
    /// <summary>
    /// Any value of 0 or more replaces the whole speed calculation, scaled only by the boss speed
    /// ratio. It applies only when BaseMovementSpeed is positive.
    /// </summary>
    public float HardMovementSpeedOverride = -1f;
    /// <summary>
    /// Must be above 0 to apply. It replaces the base speed and takes the alternate scaling branch
    /// in MovementSpeed, which has no 0.65 factor.
    /// </summary>
    public float SoftMovementSpeedOverride = -1f;

    /// <summary>
    /// A negative value turns the periodic heal nova (UpdateHealArea) or the apple spawning
    /// (UpdateApples) off.
    /// </summary>
    public float TimeBetweenHealAreas = -1f;
    public float TimeBetweenApples = -1f;
    /// <summary>
    /// Any positive value makes GetScale return it directly and skip all health-based sizing.
    /// </summary>
    public float ScaleOverride = -1f;
    public bool CanStickToAttack = true;
    /// <summary>
    /// Raised by bloom and by heal novas. It is added to EffectiveMaxHealthPoints only on the
    /// non-override path.
    /// </summary>
    private int flatHealthIncrease;
    /// <summary>
    /// Upper bound applied to EffectiveMaxHealthPoints on the normal (non-override) path.
    /// </summary>
    private const int ABSOLUTE_MAXIMUM_HEALTH = 1000000;
    /// <summary>
    /// Used only when above 0; in that case it replaces the weight, elite multipliers included.
    /// </summary>
    public float WeightOverride = -1f;
    /// <summary>
    /// Applies at 0 or more, so 0 is a valid override that gives no experience, even outside Waves
    /// mode.
    /// </summary>
    public float ExperienceValueOverride = -1f;
    public float FlatExperienceValue = -1f;
    /// <summary>
    /// Color values are 0–1 floats, and the Restorative entry has components above 1. None and
    /// Random have no entry, so GetEliteTraitColor falls back to white for them. Spectral's entry
    /// is never used by SetToEliteTrait, which gives Spectral the ghost effect instead of a
    /// recolour.
    /// </summary>
    public static Dictionary<EliteTraitType, Color> EliteTraitColours = new Dictionary<EliteTraitType, Color>() {
        { EliteTraitType.Gigantic, new Color(255/255f, 117/255f, 117/255f) },
        { EliteTraitType.Speedy, new Color(255/255f, 168/255f, 0/255f) },
        { EliteTraitType.Infested, new Color(97/255f, 139/255f, 100/255f) },
        { EliteTraitType.Blessed, new Color(235/255f, 177/255f, 239/255f) },
        { EliteTraitType.Defiant, new Color(196/255f, 232/255f, 255/255f) },
        { EliteTraitType.Spectral, Color.white },
        { EliteTraitType.Metallic, (Color.grey + Color.white)/2f },
        { EliteTraitType.Chromatic, Color.white },
        { EliteTraitType.Restorative, new Color(2f, 209/255f, 1.68f) }
    };

    /// <summary>
    /// Subclasses supply these base values. The stat properties below layer level, elite and
    /// override adjustments on top of them.
    /// </summary>
    public abstract EnemyChallengeLevel ChallengeLevel { get; }
    public abstract float BaseMovementSpeed { get; }
    public abstract int BaseCollisionDamage { get; }
    public abstract int BaseExperienceValue { get; }
    /// <summary>
    /// OnUnitHitByHealNova checks CanBeHealed before restoring a target.
    /// </summary>
    public virtual bool CanBeHealed => true;
    public virtual bool CanBeLifestolen => true;
    /// <summary>
    /// Used to display the speed of the unit when needed
    /// </summary>
    public virtual int MovementSpeedDisplay => Mathf.RoundToInt(MOVEMENT_SPEED_DISPLAY_MULTIPLIER * MovementSpeed);
    public virtual Vector3 HealthBarOffset => Vector3.zero;
    public virtual bool HealthBarHidden => false;

    /// <summary>
    /// Example with no overrides or bonuses: base 1 and a multiplier of 1 give 1 × 1 × 0.65 = 0.65.
    /// That is inside [0.1, 5], so the result is 0.65 and the display shows 65.
    /// </summary>
    public float MovementSpeed
    {
        get
        {
            // A stun wins over every override and gives zero speed.
            if (Stunned)
                return 0f;

            // The hard override skips the additive bonuses, the multiplier and the clamp. Only the
            // boss speed ratio scales it.
            if (HardMovementSpeedOverride >= 0 && BaseMovementSpeed > 0)
            {
                var ratio = 1 + levelManager.CurrentBossEnemyBonusSpeedRatio;
                return HardMovementSpeedOverride * ratio;
            }

            var speed = BaseMovementSpeed;

            var isSoftMovementSpeedOverride = false;
            if (SoftMovementSpeedOverride > 0 && BaseMovementSpeed > 0)
            {
                speed = SoftMovementSpeedOverride;
                isSoftMovementSpeedOverride = true;
            }

            // The additive bonuses apply only to a positive speed. A base of 0 skips them, but the
            // clamp below still lifts the result to absoluteMinimumSpeed.
            if (speed > 0)
            {
                // Linear growth with age: at 0.01 per second, an enemy alive for 30 seconds gains
                // 0.3 speed. Bosses are excluded.
                if (NonBossMovementSpeedPerSecond > 0 && !IsBoss)
                    speed += NonBossMovementSpeedPerSecond*(Time.time - spawnTime);

                speed += levelManager.CurrentEnemyFlatBonusMovementSpeed;
                speed += FlatMovementSpeed;
            }

            // The normal path scales by the multiplier and a fixed 0.65, then clamps to the
            // min/max speed.
            if (!isSoftMovementSpeedOverride)
                speed = Mathf.Clamp(speed * movementSpeedMultiplier * .65f , absoluteMinimumSpeed, absoluteMaximumSpeed);
            else
            {
                // On the soft-override path, bosses and elites take the boss speed ratio instead
                // of the 0.65 factor.
                if (IsBoss || IsElite)
                {
                    var ratio = 1 + levelManager.CurrentBossEnemyBonusSpeedRatio;
                    speed *= ratio;
                }

                // Bosses leave this branch unclamped and without movementSpeedMultiplier.
                if (!IsBoss)
                    speed = Mathf.Clamp(speed * movementSpeedMultiplier, absoluteMinimumSpeed, absoluteMaximumSpeed);
            }
            
            return speed;
        }
    }

    public bool UnableToUseAbilities => Stunned || Feared;

    /// <summary>
    /// The cap is 5 in normal play and 8 when endless mode or an endless nightmare run is active.
    /// </summary>
    protected virtual float absoluteMaximumSpeed
    {
        get 
        {
            if(!Manager.Get<LevelManager>().EndlessModeEnabled && !Manager.Get<EndlessNightmareManager>().InProgress)
                return 5f;
            else
                return 8f;
        }
    }
    protected virtual float absoluteMinimumSpeed => 0.1f;

    /// <summary>
    /// The result is (1 + level speed ratio + after-hit bonus) × elite factor × status multiplier.
    /// Example: a level ratio of 0.1 and a Speedy elite with no level elite bonus give 1.1 × 1.35 ×
    /// 1 = 1.485.
    /// </summary>
    protected float movementSpeedMultiplier
    {
        get
        {
            var level_manager = Manager.Get<LevelManager>();

            var additiveBonuses = 1f;
            additiveBonuses += level_manager.CurrentEnemyBonusSpeedRatio;

            // The after-first-hit bonus starts once HitsTaken is positive, that is, after the
            // first unshielded hit.
            if (HitsTaken > 0)
                additiveBonuses += levelManager.MovementSpeedAfterFirstHit;

            var statusEffectMultiplier = StatusEffectMovementSpeedMultiplier;

            var eliteBonus = 1f;
            if (IsElite)
            {
                eliteBonus += level_manager.CurrentEliteEnemyBonusSpeedRatio;

                if (EliteTrait == EliteTraitType.Gigantic)
                    eliteBonus += GIGANTIC_ELITE_TRAIT_SPEED_RATIO;

                if (EliteTrait == EliteTraitType.Infested)
                    eliteBonus += INFESTED_ELITE_TRAIT_SPEED_RATIO;

                if (EliteTrait == EliteTraitType.Speedy)
                    eliteBonus += SPEEDY_ELITE_TRAIT_SPEED_RATIO;

                if (EliteTrait == EliteTraitType.Chromatic)
                    eliteBonus += CHROMATIC_ELITE_TRAIT_SPEED_RATIO;

                if (EliteTrait == EliteTraitType.Metallic)
                    eliteBonus += METALLIC_ELITE_TRAIT_SPEED_RATIO;
            }

            return additiveBonuses * eliteBonus * statusEffectMultiplier;
        }
    }

    /// <summary>
    /// Example: a Gigantic elite with BaseWeight 1 weighs 1.5, so knockback against it shrinks to
    /// two thirds.
    /// </summary>
    public float Weight
    {
        get
        {
            if (WeightOverride > 0)
                return WeightOverride;

            var weight = BaseWeight;

            if (IsElite)
            {
                if (EliteTrait == EliteTraitType.Gigantic)
                    weight *= GIGANTIC_ELITE_WEIGHT_RATIO;

                if (EliteTrait == EliteTraitType.Speedy)
                    weight *= SPEEDY_ELITE_WEIGHT_RATIO;

                if (EliteTrait == EliteTraitType.Chromatic)
                    weight *= CHROMATIC_ELITE_WEIGHT_RATIO;

                if (EliteTrait == EliteTraitType.Metallic)
                    weight *= METALLIC_ELITE_WEIGHT_RATIO;
            }
            return weight;
        }
    }

    public virtual float BaseWeight => 1f;

    protected virtual Vector3 buffOffset => Vector3.zero;
    public virtual float BuffScale => 1f;

    protected override string UnitLayer => "EnemyUnit";
    public virtual float MaximumSizeOverride => -1f;
    public virtual bool DealsDamageToHelpers => true;

    /// <summary>
    /// Current health over effective maximum health. After RefreshStats it is 1.
    /// </summary>
    public float CurrentHealthRatio => CurrentHealthPoints / (float)EffectiveMaxHealthPoints;

    // ------ Movement -----

    public Direction CurrentTravelDirection
    {
        // Confusion changes the direction the enemy actually moves. currentFaceDirection stays as
        // it was for hit checks and bobbing.
        get
        {
            if (Confused)
                return confusedFaceDirection;
            else
                return currentFaceDirection;
        }
    }

    /// <summary>
    /// Fear cancels the confused flipping.
    /// </summary>
    public Direction confusedFaceDirection
    {
        get
        {
            if (Feared)
                return currentFaceDirection;
            if (confusionTimeOffset <= 0f)
                confusionTimeOffset = UnityEngine.Random.Range(0f, 0.5f);

            // PingPong over [0, 1] with time in seconds rises for one second and falls for the
            // next. The value is under 0.5 for one contiguous second out of every two, so the
            // enemy alternates one second forward and one second backward.
            if (Mathf.PingPong((Time.time - (confusionTimeOffset + spawnTime)) / 1f, 1f) < 0.5f)
                return currentFaceDirection;
            else
            {
                return InputManager.GetOppositeDirection(currentFaceDirection);
            }
        }
    }
    // ------ Elite -------
    public bool IsElite => EliteTrait != EliteTraitType.None;
    /// <summary>
    /// Signed distance from defaultPosition along the facing axis. Being knocked back past the
    /// anchor makes it negative. Update and FixedUpdate treat anything over 20 as out of bounds.
    /// </summary>
    protected float DistanceTravelled
    {
        get
        {
            switch (currentFaceDirection)
            {
                case Direction.North:
                    return transform.position.y - defaultPosition.y;
                case Direction.South:
                    return defaultPosition.y - transform.position.y;
                case Direction.East:
                    return transform.position.x - defaultPosition.x;
                case Direction.West:
                    return defaultPosition.x - transform.position.x;
                default:
                    return 0;
            }
        }
    }

    // ------ Prefabs -----

    private const string SHIELD_PREFAB_REFERENCE = "GlyphOfProtectionShield";
    private const float SHIELD_SCALE = 1.5f;
    /// <summary>
    /// Resolved through the resources manager on each read. RefreshShield instantiates it for each
    /// new shield.
    /// </summary>
    public GameObject ShieldPrefab => resourcesManager.GetAbilityPrefab(SHIELD_PREFAB_REFERENCE);

    protected UnityEngine.ParticleSystem GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE, true);
    }
    /// <summary>
    /// Straight-line distance to the player. With no player instance it returns 100, which keeps
    /// the approach check and the Ravenous/Unwavering distance tests on the far side.
    /// </summary>
    public float DistanceFromPlayer => runManager.PlayerInstance == null ? MOVEMENT_SPEED_DISPLAY_MULTIPLIER : (runManager.PlayerInstance.transform.position - transform.position).magnitude;
    private const float DISTANCE_TRAVELLED_FOR_OUT_OF_BOUNDS = 20f;
    /// <summary>
    /// Update kills the unit as self-inflicted once this is true, so an enemy that walks off its
    /// lane triggers no death effects.
    /// </summary>
    public bool HasTravelledOutOfBounds => DistanceTravelled > DISTANCE_TRAVELLED_FOR_OUT_OF_BOUNDS;
    public bool IsOffScreen => LevelManager.PositionIsOffScreen(transform.position);

    // ----- Override -----

    public virtual float BobOffset => 0.25f;
    /// <summary>
    /// Gates bobbing in UpdateMovement. EffectiveBobSpeed sets how fast bobProgress advances.
    /// </summary>
    public virtual float BaseBobSpeed => 0.25f;
    /// <summary>
    /// Uses the same 0.65 factor as normal movement.
    /// </summary>
    public float EffectiveBobSpeed => (BaseBobSpeed) * 0.65f;
    public virtual bool JumpStyleBobbing => false;
    /// <summary>
    /// While this attack exists and is alive, UpdateMovement follows it instead of walking the
    /// lane.
    /// </summary>
    protected Attack stickyAttack;
    /// <summary>
    /// The enemy's position relative to the attack, recorded once when it sticks. UpdateMovement
    /// keeps that offset while following.
    /// </summary>
    private Vector2 stickyTargetInitialOffset;
    /// <summary>
    /// While non-null, UpdateMovement does nothing and the tween owns the position.
    /// SetMovementOverride clears it when the tween completes.
    /// </summary>
    protected Tween movementOverrideTween;
    /// <summary>
    /// Horizontal movers bob vertically. Vertical movers bob left or right, picked at random on
    /// every read, which is why UpdateBobDirection caches the result in bobDirection.
    /// </summary>
    private Vector3 GetBobDirection
    {
        get
        {
            if (currentFaceDirection == Direction.East || currentFaceDirection == Direction.West)
            {
                return Vector3.up;
            }
            else if (currentFaceDirection == Direction.North || currentFaceDirection == Direction.South)
            {
                if (UnityEngine.Random.value <= 0.5f)
                    return Vector3.right;
                else
                    return Vector3.left;
            }
            else
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Time-like accumulator fed into PingPong. It advances faster near the bottom of the bob for
    /// jump-style movers.
    /// </summary>
    protected float bobProgress = 0f;
    /// <summary>
    /// Set true only when RefreshShield spawns a shield object, and cleared by RemoveShield. While
    /// true, TryTakeDamage absorbs hits.
    /// </summary>
    public bool HasShield = false;
    /// <summary>
    /// Compared with HitsToShield in TryTakeDamage, and the shield breaks when it reaches that
    /// count.
    /// </summary>
    public int HitsTakenWhileShielded;
    /// <summary>
    /// Latches after the first approach event so FixedUpdate fires OnEnemyApproached at most once
    /// per enemy.
    /// </summary>
    public bool ApproachHasProcced = false;
    public float AbilityCritVurnerability = 0f;

    /// <summary>
    /// Speed added per second since spawn for non-bosses, only while the speed is positive.
    /// </summary>
    public float NonBossMovementSpeedPerSecond;
    public float FlatMovementSpeed;
    /// <summary>
    /// UpdateHealPerSecond heals this amount at most once per second. Zero or less turns
    /// regeneration off.
    /// </summary>
    public int HealPerSecond;

    protected Vector3 bobDirection;
    /// <summary>
    /// Lane anchor. UpdateMovement resets the cross-axis coordinate to it each physics step, and
    /// DistanceTravelled measures from it.
    /// </summary>
    protected Vector3 defaultPosition;

    /// <summary>
    /// Cached in Awake. CollisionDamage and EffectiveMaxHealthPoints refetch it if it is still
    /// null, because they can be read before Awake.
    /// </summary>
    protected LevelManager levelManager;

    // ----- Boss -----

    public bool IsBoss = false;
    /// <summary>
    /// Not read in this class.
    /// </summary>
    public bool IsSplitBoss = false;

    private BuffObject shieldInstance;

    /// <summary>
    /// Skips both player collisions and all hit checks.
    /// </summary>
    public bool IgnoreCollision = false;
    public bool IgnoreAttacks = false;
    private const string DEAD_LAYER = "DeadEnemies";
    /// <summary>
    /// Minimum age before hits register outside Standard mode. It is also reused as the small
    /// default knockback distance (0.1) in ApplyKnockback.
    /// </summary>
    private const float SPAWN_TIME_IMMUNITY = 0.1f;

    // ----- Scale -------

    public const float MAXIMUM_SIZE_MULTIPLIER = 2f;
    /// <summary>
    /// Bounds for the health-based size factor in GetScale. MaximumSizeOverride can only lower the
    /// upper bound.
    /// </summary>
    public const float MINIMUM_SIZE_MULTIPLIER = 0.5f;

    /// <summary>
    /// One-shot latches, so each level modifier is applied once per enemy.
    /// </summary>
    private bool boostedAnimalsApplied;
    private bool ritualApplied;
    private bool bloomApplied;

    // ----------

    protected float nu = 1.5f, nv = 1.5f;

    /// <summary>
    /// lastApple starts at 0, so the first apple spawns as soon as Time.time reaches
    /// TimeBetweenApples.
    /// </summary>
    private float lastApple;
    /// <summary>
    /// lastHealAreaTime is seeded in Awake. lastHealTime starts at 0, so regeneration can tick on
    /// the first update.
    /// </summary>
    private float lastHealAreaTime, lastHealTime;
    private const float HEAL_INTERVALS = 1f;


    /// <summary>
    /// The LevelManager is cached before base.Awake, so anything base.Awake triggers can already
    /// read it.
    /// </summary>
    protected override void Awake()
    {
        levelManager = Manager.Get<LevelManager>();
        // Ensure that we take consistent time offset for new enemies
        lastHealAreaTime = Time.time;

        base.Awake();
    }

    /// <summary>
    /// Runs in this order because the bob direction depends on the facing direction and the lane
    /// anchor must be the spawn position.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        SetFacingDirection(currentFaceDirection);
        UpdateBobDirection();
        UpdateDefaultPosition();
    }

    public override void SetFacingDirection(Direction direction)
    {
        currentFaceDirection = direction;

        base.SetFacingDirection(direction);
    }

    /// <summary>
    /// Only units of another allegiance count. Collisions with other enemies are ignored.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (IgnoreCollision)
            return;

        var unit = collision.collider.GetComponent<Unit>();

        if (unit != null && unit.Allegiance != Allegiance)
        {
            OnUnitCollision(unit);
        }
    }

    /// <summary>
    /// The dead-enemy layer and the kinematic rigidbody are set before base.Die, so the corpse
    /// stops colliding and stops being pushed by physics.
    /// </summary>
    public override void Die(bool self_inflicted)
    {
        if (gameObject == null)
            return;

        gameObject.layer = LayerMask.NameToLayer(DEAD_LAYER);
        unitRigidbody.isKinematic = true;

        base.Die(self_inflicted);

        // Death effects run only on non-self-inflicted deaths. Going out of bounds or ramming the
        // player does not spawn flies, heal the area or spawn a Monch.
        if(!self_inflicted)
        {
            if (EliteTrait == EliteTraitType.Infested)
                SpawnFlies(levelManager.InfestedEliteFliesToSpawn);

            if (EliteTrait == EliteTraitType.Restorative)
                HealArea();

            // Flies and Monches are excluded, so a Monch's death does not spawn another Monch.
            if (levelManager.HasIniquity && this is not Fly && this is not Monch)
                SpawnMonch();
        }
        // Killed without completing, so onComplete callbacks for the override tween do not run.
        TweenExtensions.Kill(movementOverrideTween, false);
    }

    public void UpdateBobDirection()
    {
        bobDirection = GetBobDirection;
    }

    public void UpdateDefaultPosition()
    {
        defaultPosition = transform.position;
    }

    /// <summary>
    /// The cast picks among the first eight, or with Restorative elites enabled nine, underlying
    /// enum values. The order of EliteTraitType therefore decides which traits can roll.
    /// </summary>
    public void SetToRandomEliteTrait()
    {
        var options = levelManager.HasRestorativeElites ? 9 : 8;
        SetToEliteTrait((EliteTraitType)UnityEngine.Random.Range(0, options));
    }

    private const string PARTICLE_SYSTEM_REFERENCE = "SpeedNovaParticles";

    /// <summary>
    /// Does nothing for units that cannot be elite. The trait branches are not exclusive: Chromatic
    /// and Metallic get their effect and also a recolour, and only Spectral skips the recolour.
    /// RefreshStats at the end resets current health to the new full maximum.
    /// </summary>
    public void SetToEliteTrait(EliteTraitType elite_trait)
    {
        if (!CanBeElite)
            return;

        EliteTrait = elite_trait;

        if (EliteTrait == EliteTraitType.Chromatic)
            SetHologramEffectEnabledState(true);

        if (EliteTrait == EliteTraitType.Metallic)
            SetShineEffectEnabledState(true);

        if (EliteTrait == EliteTraitType.Spectral)
            SetGhostEffectEnabledState(true);

        else if (EliteTraitColours.ContainsKey(EliteTrait))
            ApplyRecolour(EliteTraitColours[EliteTrait]);
        else
            Debug.LogError("No Elite Trait Colour set up for " + elite_trait.ToString());

        RefreshStats();
    }

    /// <summary>
    /// Falls back to white for traits with no colour entry, including None.
    /// </summary>
    public Color GetEliteTraitColor()
    {
        if (EliteTraitColours.ContainsKey(EliteTrait))
            return EliteTraitColours[EliteTrait];
        else
        {
            return Color.white;
        }
    }

    /// <summary>
    /// A hit lands when its direction is opposite the enemy's facing. For example, an enemy facing
    /// South is hit by a North attack. Feared enemies flip this, and Direction.None always hits.
    /// </summary>
    public override bool CanBeHitFromDirection(Direction direction)
    {
        if (IgnoreCollision || IgnoreAttacks)
            return false;

        if (direction == Direction.None)
            return true;

        if (Feared)
            return direction == currentFaceDirection;

        return InputManager.GetOppositeDirection(direction) == currentFaceDirection;
    }

    public override bool CanBeHitFromSource(Attack source)
    {
        // Spawn immunity (0.1 seconds) applies only in non-Standard game modes.
        if (runManager.GameMode != GameMode.Standard && Time.time - spawnTime < SPAWN_TIME_IMMUNITY)
            return false;

        if (IgnoreCollision || IgnoreAttacks)
            return false;

        // Off-screen enemies cannot be hit, unless they are bosses.
        if (IsOffScreen && !IsBoss)
            return false;

        // DamageSources lists attacks that already hit this unit. SpawnUnit copies it into
        // children, so an attack cannot hit a spawned child either unless the attack allows repeat
        // hits.
        if (source != null && DamageSources.Contains(source) && !source.CanHitSameTargetMultipleTimes)
            return false;

        return true;
    }

    /// <summary>
    /// Example: a health multiplier of 1.5 gives 1.5^0.25 ≈ 1.107, inside [0.5, 2], and a Gigantic
    /// trait raises that to about 1.273 times baseScale × scaleMultiplier. Multipliers of 16 or
    /// more hit the size cap of 2.
    /// </summary>
    public override float GetScale()
    {
        if (ScaleOverride > 0)
            return ScaleOverride;

        var maxHealthScaleMult = MAXIMUM_SIZE_MULTIPLIER;
        if (MaximumSizeOverride > 0)
            maxHealthScaleMult = Mathf.Min(MAXIMUM_SIZE_MULTIPLIER, MaximumSizeOverride);

        var scale = scaleMultiplier * baseScale * Mathf.Clamp(Mathf.Pow(healthMultiplier, .25f), MINIMUM_SIZE_MULTIPLIER, maxHealthScaleMult);

        if (EliteTrait == EliteTraitType.Gigantic)
            scale *= 1.15f;

        if (EliteTrait == EliteTraitType.Metallic)
            scale *= 1.075f;

        return scale;
    }

    /// <summary>
    /// Applies GetScale directly and does not animate.
    /// </summary>
    public virtual void RefreshScale()
    {
        transform.localScale = GetScale() * Vector3.one;
    }

    protected virtual bool ShowShieldVisual => true;

    /// <summary>
    /// Every call fully heals the unit. CloneStats relies on copying health after this has run.
    /// </summary>
    public override void RefreshStats()
    {
        base.RefreshStats();

        CurrentHealthPoints = EffectiveMaxHealthPoints;

        RefreshScale();

        RefreshShield();
    }

    /// <summary>
    /// Creates a shield only when HitsToShield is positive and no Shield buff object is already a
    /// child. When the count is 0 the method does nothing, and an existing shield is left in place.
    /// </summary>
    public void RefreshShield(bool animate_shield = false)
    {

        if(HitsToShield > 0 && ShowShieldVisual)
        {
            shieldInstance = GetBuffObjectOfType(BuffType.Shield);
            if(shieldInstance == null)
            {
                //Spawn shield
                shieldInstance = Instantiate(ShieldPrefab).GetComponent<BuffObject>();
                shieldInstance.transform.position = transform.position + buffOffset;
                shieldInstance.transform.SetParent(transform);
                // Puts the shield on the enemy's layer, so it also moves to the dead layer's rules
                // only if the parent's layer is set before the shield spawns.
                shieldInstance.gameObject.layer = gameObject.layer;
                var shield_scale = Vector3.one * SHIELD_SCALE * BuffScale;
                // When animated, the shield grows from zero to full size over 0.25 seconds.
                if (animate_shield)
                {
                    shieldInstance.transform.localScale = Vector3.zero;
                    var shield_tween = shieldInstance.transform.DOScale(shield_scale.x, 0.25f);
                }
                else
                    shieldInstance.transform.localScale = shield_scale;

                // A Blessed elite's shield takes the Blessed colour but keeps the prefab's alpha.
                var sprite_renderer = shieldInstance.GetComponent<SpriteRenderer>();
                if(EliteTrait == EliteTraitType.Blessed)
                {
                    var elite_colour = EliteTraitColours[EliteTraitType.Blessed];
                    var sprite_color = shieldInstance.GetComponent<SpriteRenderer>().color;
                    sprite_renderer.color = new Color(elite_colour.r, elite_colour.g, elite_colour.b, sprite_color.a);
                }
                AddSpriteRendererForManagement(sprite_renderer);

                HasShield = true;
            }
        }

    }

    /// <summary>
    /// Uses the first matching BuffObject among the children. Without an includeInactive argument,
    /// Unity skips inactive children.
    /// </summary>
    private BuffObject GetBuffObjectOfType(BuffType buff_type)
    {
        return GetComponentsInChildren<BuffObject>().FirstOrDefault(b => b.BuffType == buff_type);
    }

    public void AddAbilityTag(string tag)
    {
        AbilityTags.Add(tag);
    }

    /// <summary>
    /// Copies state from another enemy. A non-enemy source is logged as an error and only the base
    /// stats are cloned.
    /// </summary>
    public override void CloneStats(Unit target)
    {
        base.CloneStats(target);

        var enemy = target as EnemyUnit;
        if(enemy == null)
        {
            Debug.LogError("Trying to clone the stats of a non-enemy to an enemy");
            return;
        }

        CurrentHealthPoints = enemy.CurrentHealthPoints;

        scaleMultiplier = enemy.scaleMultiplier;
        baseScale = enemy.baseScale;

        // The list reference is shared, not copied.
        AbilityTags = enemy.AbilityTags;

        SetFacingDirection(enemy.currentFaceDirection);

        // None and Random are not applied as traits.
        if (enemy.EliteTrait != EliteTraitType.None && enemy.EliteTrait != EliteTraitType.Random)
            SetToEliteTrait(enemy.EliteTrait);

        // Copied again because SetToEliteTrait runs RefreshStats, which resets health to full.
        CurrentHealthPoints = enemy.CurrentHealthPoints;

        // RefreshStats may have spawned a fresh shield. If the source had already lost its shield,
        // the clone drops the new one too.
        if (EliteTrait == EliteTraitType.Blessed && !enemy.HasShield)
            RemoveShield();
    }

    protected override void Update()
    {
        base.Update();

        // An out-of-bounds death is self-inflicted, so no death effects run, and the Dead check
        // below then skips the rest.
        if (HasTravelledOutOfBounds)
            Die(true);

        if (Dead)
            return;

        UpdateStatusEffects();
        UpdateHealPerSecond();
        UpdateHealArea();
        UpdateApples();
        UpdateBloom();
        UpdateBoostedAnimals();
        UpdateRitual();
    }

    /// <summary>
    /// Applies a Hyper status effect once, at least 0.25 seconds after spawn. The latch is set even
    /// if the effect is rejected.
    /// </summary>
    private void UpdateBoostedAnimals()
    {
        if (boostedAnimalsApplied)
            return;

        if (!levelManager.HasBoostedAnimals)
            return;

        if (Time.time - spawnTime < .25f)
            return;

        TryAddStatusEffect(new HyperStatusEffect());

        boostedAnimalsApplied = true;
    }

    /// <summary>
    /// Same as the boosted-animals path, but with a 4-second delay and gated by the Ritual flag.
    /// </summary>
    private void UpdateRitual()
    {
        if (ritualApplied)
            return;

        if (!levelManager.HasRitual)
            return;

        if (Time.time - spawnTime < 4f)
            return;

        TryAddStatusEffect(new HyperStatusEffect());
        ritualApplied = true;
    }

    /// <summary>
    /// Fires once, 5 or more seconds after spawn. The unit grows by 0.1 scale, and its maximum
    /// health and current health both rise by the bloom amount, so a partially damaged unit keeps
    /// the same missing health.
    /// </summary>
    private void UpdateBloom()
    {
        if (bloomApplied)
            return;

        if (levelManager.BloomHealthToGain <= 0)
            return;

        if (Time.time - spawnTime < 5f)
            return;

        SetScaleMultiplier(scaleMultiplier + 0.1f, 0.5f);

        flatHealthIncrease += levelManager.BloomHealthToGain;

        Heal(levelManager.BloomHealthToGain, false);

        bloomApplied = true;
    }

    /// <summary>
    /// Interval-based apple spawning. lastApple is updated only when an apple spawns.
    /// </summary>
    private void UpdateApples()
    {
        if (TimeBetweenApples < 0)
            return;

        if (Time.time - lastApple < TimeBetweenApples)
            return;

        SpawnApple();
        lastApple = Time.time;
    }

    /// <summary>
    /// Casts a heal nova every TimeBetweenHealAreas seconds. The timer resets even if HealArea
    /// bails out because of attack or nova limits.
    /// </summary>
    private void UpdateHealArea()
    {
        if (TimeBetweenHealAreas < 0)
            return;

        if (Time.time - lastHealAreaTime < TimeBetweenHealAreas)
            return;

        HealArea();
        lastHealAreaTime = Time.time;
    }

    /// <summary>
    /// The timer advances even at full health, so regeneration stays on a one-second cadence.
    /// </summary>
    private void UpdateHealPerSecond()
    {
        if (HealPerSecond <= 0)
            return;

        if (Time.time - lastHealTime < HEAL_INTERVALS)
            return;

        lastHealTime = Time.time;

        // The full-health check compares against MaxHealthPoints.
        if (CurrentHealthPoints >= MaxHealthPoints)
            return;

        Heal(HealPerSecond, false);
    }

    /// <summary>
    /// Out-of-bounds or dead units skip movement and the approach check.
    /// </summary>
    private void FixedUpdate()
    {
        if (HasTravelledOutOfBounds || Dead)
            return;

        UpdateMovement();

        // The approach threshold is the character's Range × 0.75. The constant reused here is the
        // Speedy weight ratio.
        if (!ApproachHasProcced && DistanceFromPlayer < runManager.CharacterSheet.Range * SPEEDY_ELITE_WEIGHT_RATIO)
        {
            ApproachHasProcced = true;

            combatManager.OnEnemyApproached.Invoke(this);
        }


    }

    /// <summary>
    /// Writes the rigidbody position directly instead of applying forces.
    /// </summary>
    protected virtual void UpdateMovement()
    {
        // A running override tween, such as knockback, owns the position, so normal movement
        // pauses.
        if (movementOverrideTween != null)
            return;

        var moveTo = (Vector3)unitRigidbody.position;

        if (stickyAttack == null || stickyAttack.Dead)
        {
            // One step is the direction vector × speed × fixed timestep. At speed 0.65 and a 0.02
            // timestep, the enemy moves 0.013 units per tick.
            moveTo += (Vector3)InputManager.DirectionVectors[CurrentTravelDirection] * MovementSpeed * Time.fixedDeltaTime;

            if (BaseBobSpeed > 0)
            {
                // PingPong keeps the bob between 0 and BobOffset (0.25 by default) as bobProgress
                // grows.
                float bob = Mathf.PingPong(spawnTime + bobProgress, BobOffset);
                var bobOffset = bobDirection * bob;

                // The progress rate goes from 4× at the bottom of the bob to 0.25× at the peak,
                // giving a fast hop and a slow hang. Inside FixedUpdate, Unity's Time.deltaTime
                // equals the fixed timestep.
                if (JumpStyleBobbing)
                {
                    float inverseValue = 0.25f;
                    float maxMultiplier = 4f;
                    bobProgress += Time.deltaTime * EffectiveBobSpeed * Mathf.Lerp(maxMultiplier, inverseValue, bob / BobOffset);
                }
                else
                    bobProgress += Time.deltaTime * EffectiveBobSpeed;

                // The cross-axis coordinate is rebuilt from the anchor plus the bob each tick, so
                // sideways drift from collisions does not build up.
                if (currentFaceDirection == Direction.East || currentFaceDirection == Direction.West)
                {
                    var extraHeightOffset = Vector3.up * AdditionalHeightOffset;
                    moveTo = (new Vector3(moveTo.x, defaultPosition.y)) + bobOffset + extraHeightOffset;
                }
                else if (currentFaceDirection == Direction.North || currentFaceDirection == Direction.South)
                {
                    moveTo = (new Vector3(defaultPosition.x, moveTo.y)) + bobOffset;
                }
            }
        }
        else
        {
            // Closes half the remaining gap to the attack's position plus the stored offset on
            // every tick.
            var follow_distance_ratio = 0.5f;
            moveTo = Vector3.Lerp(unitRigidbody.position, (Vector2)stickyAttack.transform.position + stickyTargetInitialOffset, follow_distance_ratio);
        }

        moveTo += GetAdditionalMovementOffset();

        unitRigidbody.position = moveTo;
    }

    public float AdditionalHeightOffset = 0f;

    /// <summary>
    /// Subclass hook. It is added on every tick in both the lane and the sticky branch.
    /// </summary>
    protected virtual Vector3 GetAdditionalMovementOffset()
    {
        return Vector3.zero;
    }

    private const float MINIMUM_STATUS_EFFECT_MULTIPLIER = 0.25f;
    private const float MAXIMUM_STATUS_EFFECT_MULTIPLIER = 2f;

    /// <summary>
    /// Defiant elites reject all status effects. Bosses reject only effects flagged
    /// BossesAreImmune.
    /// </summary>
    protected virtual bool CanApplyStatusEffect(StatusEffect status_effect)
    {
        if (IsBoss && status_effect.BossesAreImmune)
            return false;

        if (EliteTrait == EliteTraitType.Defiant)
            return false;

        if (!status_effect.IsValidCurrentLevelPhaseForStatusEffects())
            return false;

        return true;
    }

    public virtual bool TryAddStatusEffect(StatusEffect status_effect)
    {
        if (!CanApplyStatusEffect(status_effect))
            return false;

        // The effect's Apply receives this unit.
        status_effect.Apply(this);

        return true;
    }

    protected virtual void UpdateStatusEffects()
    {
        for (int i = CurrentStatusEffects.Count - 1; i >= 0; i--)
        {
            if (CurrentStatusEffects[i].GetShouldRemove())
            {
                CurrentStatusEffects[i].Remove(this);
            }
            else
            {
                CurrentStatusEffects[i].Update(this);
            }
        }
    }

    /// <summary>
    /// Subtracts from the multiplier, so a negative ratio speeds the unit up. Example: 1 − 0.5 =
    /// 0.5, and a second 0.5 would reach 0 but clamps to 0.25.
    /// </summary>
    public void SetSlow(float slow_ratio)
    {
        StatusEffectMovementSpeedMultiplier = Mathf.Clamp(StatusEffectMovementSpeedMultiplier - slow_ratio, MINIMUM_STATUS_EFFECT_MULTIPLIER, MAXIMUM_STATUS_EFFECT_MULTIPLIER);
    }
    public void SetWounded(bool wounded)
    {
        Wounded = wounded;
    }

    public void SetConfused(bool confused)
    {
        if (confused && !Confused)
            ConfusionCount++;
        Confused = confused;
    }

    public void SetStun(bool stunned)
    {
        Stunned = stunned;
    }

    public virtual void SetFear(bool fear)
    {
        Feared = fear;
    }

    /// <summary>
    /// Spectral elites ignore knockback. Example: distance 1 against a Metallic weight of 2 with a
    /// 0.2 level reduction gives 1 / 2 × 0.8 = 0.4.
    /// </summary>
    public override void Knockback(float distance = 1f, UnityAction on_complete = null)
    {
        if (EliteTrait == EliteTraitType.Spectral)
            return;

        distance /= Weight;
        distance *= (1 - levelManager.CurrentEnemyKnockbackReductionRatio);

        distance = Mathf.Max(distance, 0);

        // Barricades always move at least 0.05.
        if (this is Barricade)
            distance = Mathf.Max(distance, 0.05f);

        // On the base-class path, on_complete is not forwarded.
        if (!UseTrueKnockback)
        {
            base.Knockback(distance);
            return;
        }
        // The knockback tween becomes the movement override, which pauses lane movement until it
        // completes.
        SetMovementOverride(new Knockback(unitRigidbody, distance, currentFaceDirection, on_complete, this).KnockbackTween);
    }

    public virtual bool UseTrueKnockback => true;

    /// <summary>
    /// Only PlayerUnit collisions are handled.
    /// </summary>
    public virtual void OnUnitCollision(Unit u)
    {
        if (!(u is PlayerUnit player_unit))
        {
            Debug.LogError("Enemy somehow colliding with non-player unit?");
            return;
        }


        if (player_unit.IgnoreAllCollision)
            return;

        // If the player accepts the collision damage, the enemy dies self-inflicted, so no death
        // effects run.
        if (player_unit.TakeDamageFromEnemyCollision(CollisionDamage, this))
        {
            Die(self_inflicted: true);
        }
    }

    /// <summary>
    /// Example: base 10, a level bonus of 2, the elite +5 and a 1.2 ratio give 17 × 1.2 = 20.4,
    /// which rounds to 20. A positive override skips this calculation, and shrunk elites lose the
    /// +5.
    /// </summary>
    public int CollisionDamage
    {
        get
        {
            if (CollisionDamageOverride > 0)
                return CollisionDamageOverride;

            int damage = BaseCollisionDamage;

            if (levelManager == null)
                levelManager = Manager.Get<LevelManager>();

            damage += levelManager.EnemyDamageBonus;

            if (IsElite && !Shrunk)
                damage += ELITE_DAMAGE_BONUS;

            return Mathf.RoundToInt(damage * levelManager.EnemyDamageBonusRatio);
        }
    }

    /// <summary>
    /// Without an override, Waves mode gives no experience.
    /// </summary>
    public float ExperienceValue
    {
        get
        {
            if (ExperienceValueOverride >= 0)
                return ExperienceValueOverride;

            if (runManager.GameMode == GameMode.Waves)
                return 0;

            return BaseExperienceValue;
        }
    }

    /// <summary>
    /// Not read in this class.
    /// </summary>
    public int ComboValueOverride = -1;

    /// <summary>
    /// The ID and the localization keys come from the runtime type name. ReferenceName always uses
    /// English, so UniqueID does not change with the player's language.
    /// </summary>
    protected override string UniqueID => ReferenceName;

    public virtual string ReferenceName => Manager.Get<LocalizationManager>().GetLocalizedValue($"Enemy-{GetType().Name}-Name", Language.EN);
    public string Name => Manager.Get<LocalizationManager>().GetLocalizedValue($"Enemy-{GetType().Name}-Name");
    public string PluralName => Manager.Get<LocalizationManager>().GetLocalizedValue($"Enemy-{GetType().Name}-PluralName");
    public virtual string ShortDescription => Manager.Get<LocalizationManager>().GetLocalizedValue($"Enemy-{GetType().Name}-ShortDescription");
    public virtual string LongDescription => Manager.Get<LocalizationManager>().GetLocalizedValue($"Enemy-{GetType().Name}-LongDescription") + $"\n\n<i>{ShortDescription}</i>";

    public virtual bool CanBeElite => true;

    /// <summary>
    /// Returns a new list on each call, so callers may modify it.
    /// </summary>
    public virtual List<Direction> ValidDirections
    {
        get
        {
            var list = new List<Direction>();

            list.Add(Direction.North);
            list.Add(Direction.South);
            list.Add(Direction.East);
            list.Add(Direction.West);

            return list;
        }
    }

    public override float BasicAttackKnockbackPower => runManager.CharacterSheet.GetKnockbackPower();

    public override Allegiance Allegiance => Allegiance.Enemy;

    /// <summary>
    /// The base Unit's facing follows the travel direction, so confused flipping is visible.
    /// </summary>
    protected override Direction FacingDirection => CurrentTravelDirection;

    public int MaxHealthPointsOverride = -1;
    public int CollisionDamageOverride = -1;

    /// <summary>
    /// Two paths. The override path is override × (1 + boss ratio), plus the health multiplier in
    /// Standard mode without a challenge. Example: 100 × (1 + 0.5 + 1.2) = 270. This path ignores
    /// the flat increases and the cap.
    /// </summary>
    public override int EffectiveMaxHealthPoints
    {
        get
        {
            if (MaxHealthPointsOverride > 0)
            {
                var _bossEnemyHealthRatio = 1f + levelManager.CurrentBossEnemyBonusHealthRatio;

                if (runManager.GameMode == GameMode.Standard && !challengeManager.ChallengeIsInProgress)
                    _bossEnemyHealthRatio += healthMultiplier;

                return Mathf.RoundToInt(MaxHealthPointsOverride * _bossEnemyHealthRatio);
            }

            // Example: base 20 with a 1.5 multiplier gives 30. A Gigantic elite adds 5 for 35,
            // then the level's flat bonus and flatHealthIncrease are added, and the result is
            // capped at 1,000,000.
            var health = Mathf.FloorToInt(MaxHealthPoints * healthMultiplier);

            if (EliteTrait == EliteTraitType.Gigantic)
                health += GIGANTIC_HEALTH_FLAT_INCREASE;

            if (levelManager == null)
                levelManager = Manager.Get<LevelManager>();

            health += levelManager.CurrentEnemyFlatBonusHealth;
            health += flatHealthIncrease;

            return Mathf.Min(health, ABSOLUTE_MAXIMUM_HEALTH);
        }
    }

    /// <summary>
    /// The result is (1 + level ratio + own BonusHealthRatio) × (1 + elite and boss terms).
    /// Example: a level ratio of 0.2 and a Gigantic elite with no level elite bonus give 1.2 × 1.75
    /// = 2.1.
    /// </summary>
    private float healthMultiplier
    {
        get
        {
            var level_manager = Manager.Get<LevelManager>();

            var additiveBonuses = 1f;

            var playerBonus = level_manager.CurrentEnemyBonusHealthRatio;
            var enemyBonus = BonusHealthRatio;

            additiveBonuses += playerBonus + enemyBonus;

            // Stays 1 and leaves the product unchanged.
            var multiplicative = 1f;

            var eliteBonus = 1f;
            if (IsElite)
            {
                eliteBonus += level_manager.CurrentEliteEnemyBonusHealthRatio;

                if (EliteTrait == EliteTraitType.Gigantic)
                    eliteBonus += GIGANTIC_ELITE_TRAIT_HEALTH_INCREASE_RATIO;

                // Every trait except Speedy and Spectral gets this extra +0.25, Gigantic included.
                if (EliteTrait != EliteTraitType.Speedy && EliteTrait != EliteTraitType.Spectral)
                    eliteBonus += NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO;
            }

            // The boss ratio goes into the same factor, so it applies to bosses that are not elite
            // too.
            if (IsBoss)
                eliteBonus += level_manager.CurrentBossEnemyBonusHealthRatio;
            

            var health = additiveBonuses * eliteBonus * multiplicative;
            return health;
        }
    }

    /// <summary>
    /// With reset_health true, the unit is healed to its new maximum.
    /// </summary>
    public virtual void SetBonusHealthRatio(float health_ratio, bool reset_health = true)
    {
        BonusHealthRatio = health_ratio;

        if (reset_health)
            CurrentHealthPoints = EffectiveMaxHealthPoints;
    }

    public float BonusHealthRatio
    {
        get;
        protected set;
    }

    /// <summary>
    /// Spawned units face the same way as the parent, or the opposite way while the parent is
    /// feared.
    /// </summary>
    public Direction GetSpawnDirection()
    {
        if (!Feared)
            return currentFaceDirection;
        return InputManager.GetOppositeDirection(currentFaceDirection);
    }

    /// <summary>
    /// Registers the child with the LevelManager and applies the parent's elite trait, which runs
    /// the child's RefreshStats and resets its health.
    /// </summary>
    public EnemyUnit SpawnUnit(EnemyUnit prefab)
    {
        EnemyUnit new_unit = Instantiate(prefab);
        new_unit.currentFaceDirection = GetSpawnDirection();
        // Shares the parent's tag list by reference.
        new_unit.AbilityTags = AbilityTags;
        new_unit.SetScaleMultiplier(scaleMultiplier, 0f);
        levelManager.AddEnemy(new_unit);

        if (IsElite)
            new_unit.SetToEliteTrait(EliteTrait);

        // The parent's hit history is copied, so attacks that already hit the parent cannot hit
        // the child through CanBeHitFromSource.
        new_unit.DamageSources.AddRange(DamageSources);

        // Runs after SetToEliteTrait, so the parent's current recolour replaces the trait colour.
        if (IsElite || IsBoss)
            new_unit.ApplyRecolour(allIn1ShaderData.RecolourColor);

        return new_unit;
    }

    #region Special Attribute Methods

    /// <summary>
    /// Units with CanStickToAttack false ignore the call. The offset is taken once, at this moment.
    /// </summary>
    public void SetStickyTargetAttack(Attack attack)
    {
        if (!CanStickToAttack)
            return;

        stickyAttack = attack;
        stickyTargetInitialOffset = transform.position - attack.transform.position;
    }

    /// <summary>
    /// Passing null clears the override right away. Otherwise a completion callback clears the
    /// field so lane movement resumes.
    /// </summary>
    public void SetMovementOverride(Tween movement_override)
    {
        movementOverrideTween = movement_override;
        if (movement_override == null)
            return;
        movementOverrideTween.onComplete += () =>
       {
           movementOverrideTween = null;
       };
    }

    /// <summary>
    /// Holds the latest shrink tween from Hide.
    /// </summary>
    public Tween HideTween;

    /// <summary>
    /// Disables the collider so the hidden unit neither collides nor gets hit by physics overlaps,
    /// then shrinks it to zero. Any running scale and movement-override tweens are killed first.
    /// </summary>
    public Tween Hide(float hide_duration = 0.25f)
    {
        if(ScaleTween != null)
        {
            ScaleTween.Kill();
        }
        unitCollider.enabled = false;

        HideTween = transform.DOScale(0f, hide_duration);
        HideTween.onComplete += () => 
        {
            HideTween.Kill();
        };

        movementOverrideTween.Kill();

        return HideTween;
    }

    /// <summary>
    /// Re-enables the collider and tweens back to the size GetScale computes at that moment.
    /// </summary>
    public Tween Reveal(float reveal_duration = 0.25f)
    {
        
        unitCollider.enabled = true;

        return transform.DOScale(GetScale(), reveal_duration);
    }

    public bool HasAnyStatusEffect()
    {
        return CurrentStatusEffects.Count > 0;
    }

    /// <summary>
    /// Matches the exact runtime type, so subclasses of T are not found. Returns null when no such
    /// effect is present.
    /// </summary>
    public T GetStatusEffect<T>() where T : StatusEffect
    {
        return (T)GetStatusEffectOfType(typeof(T));
    }

    public StatusEffect GetStatusEffectOfType(Type type)
    {
        return CurrentStatusEffects.FirstOrDefault(s => s.GetType() == type);
    }

    public virtual bool OrbitalAttacksAreSilent => false;
    public virtual bool VisuallyTakeDamage => true; 

    /// <summary>
    /// The override applies at 0 or more. Otherwise Blessed elites add the level's resist count and
    /// Divinity adds one more. With a total of 0, no shield is created.
    /// </summary>
    int HitsToShield
    {
        get
        {
            if (HitsToShieldOverride >= 0)
                return HitsToShieldOverride;

            var hitsToShield = 0;
            if (EliteTrait == EliteTraitType.Blessed)
                hitsToShield += levelManager.BlessedEliteAttacksToResist;

            if (levelManager.HasDivinity)
                hitsToShield += 1;

            return hitsToShield;
        }
    }

    public int HitsToShieldOverride = -1;

    /// <summary>
    /// Modifiers apply in a fixed order: Wounded doubling, shield absorb, elite flat bonus, crit
    /// multiplier, Metallic/Chromatic reduction, the Fortified cap, then the Ravenous/Unwavering
    /// distance scaling. Example: 10 damage with Wounded gives 20, an elite ability bonus of 3
    /// gives 23, a ×2 crit gives 46, and a 0.3 Metallic reduction gives RoundToInt(32.2) = 32.
    /// </summary>
    public override bool TryTakeDamage(int damage, Attack source = null, bool self_inflicted = false, StatusEffect status_effect_source = null)
    {
        if (!CanBeHitFromSource(source))
            return false;

        if (source != null)
            source.MostRecentHitIsSilent = false;

        if (damage > 0 && Wounded)
        {
            damage = Mathf.RoundToInt(damage * 2f);
        }

        // A shielded hit deals nothing and returns false but still knocks back. It returns before
        // HitsTaken is incremented.
        if (damage > 0 && HasShield)
        {
            HitsTakenWhileShielded++;

            if (HitsTakenWhileShielded >= HitsToShield)
                RemoveShield();

            ApplyKnockback(source, status_effect_source);

            return false;
        }

        // The hit glow uses the damage before the elite, crit and reduction modifiers.
        if (damage > 0)
        {
            AddHitGlow(damage);
        }

        if (IsElite && source != null)
        {
            if (source.IsAbility)
                damage += runManager.CharacterSheet.AbilityEliteDamageBonus;

            if (source.IsBasicAttack)
                damage += runManager.CharacterSheet.BasicAttackEliteDamageBonus;
        }

        // Crits are possible only for hits with an attack or a status-effect source.
        var can_crit = source != null || status_effect_source != null;
        var crit = false;
        if (can_crit)
        {
            crit = runManager.CharacterSheet.HasCriticallyHit(this, source, status_effect_source);

            if (crit)
            {
                runManager.CharacterSheet.CriticalHits++;
                if (source != null)
                {
                    if (source.IsAbility)
                        runManager.OnPlayerAbilityCrit.Invoke();
                    else
                        runManager.OnPlayerCrit.Invoke();
                }
                // The crit multiplier applies after the flat elite bonus, so the multiplier boosts
                // that bonus too.
                damage = Mathf.RoundToInt(damage * runManager.CharacterSheet.CriticalHitDamageMultiplier);
            }
            else if (source != null && source.IsBasicAttack)
            {
                runManager.OnPlayerBasicAttackDidntCrit.Invoke();
            }
        }

        if (damage > 0)
        {
            if (EliteTrait == EliteTraitType.Metallic)
            {
                float damageReduction = 1 - levelManager.MetallicEliteDamageReduction;
                damage = Mathf.RoundToInt((float)damage * damageReduction);
            }

            // Chromatic reduces everything except basic attacks, sourceless damage included, and
            // never drops damage below 1.
            if (EliteTrait == EliteTraitType.Chromatic)
            {
                if(source == null || !source.IsBasicAttack)
                {
                    float damageReduction = 1 - levelManager.ChromaticEliteAbilityDamageReduction;
                    damage = Mathf.Max(1, Mathf.RoundToInt(damage * damageReduction));
                }
            }
        }

        // The Fortified cap limits a single hit to 350 after all earlier modifiers.
        if(damage > 0 && levelManager.HasFortified)
        {
            damage = Mathf.Min(damage, 350);
        }

        // Within 4.5 units of the player, damage is multiplied by 0.65 and rounded up, so 10
        // becomes 7.
        if (damage > 0 && levelManager.HasRavenous && DistanceFromPlayer < 4.5f)
            damage = Mathf.CeilToInt((float)damage * 0.65f);      

        if (damage > 0 && levelManager.HasUnwavering && DistanceFromPlayer > 4.5f)
            damage = Mathf.CeilToInt((float)damage * 0.5f);


        // The final damage, crit flag and target are recorded on the attack for other code to
        // read.
        if (source != null)
        {
            source.MostRecentDamageDealt = damage;
            source.MostRecentEnemyHit = this;
            source.MostRecentCrit = crit;
            
            if (source.IsOrbital && OrbitalAttacksAreSilent)
                source.MostRecentHitIsSilent = true;
        }

        // Status-effect damage is reported before the base class applies it.
        if (status_effect_source != null)
        {
            combatManager.OnStatusEffectDealtDamage.Invoke(status_effect_source, damage);
        }

        // The base Unit applies the damage and reports whether any was taken.
        var took_damage = base.TryTakeDamage(damage, source, self_inflicted, status_effect_source);

        // Death handling: the crit-kill event needs the hit to have dealt damage. The Bloodthistle
        // bonus drops half of ExperienceValue as extra gems.
        if (Dead)
        {
            if (took_damage && crit)
                levelManager.OnEnemyCritKilled.Invoke(this);

            if (source != null)
            {
                if(source.SourceAbility != null && source.SourceAbility.ThirdIngredient == HerbType.Bloodthistle)
                {
                    var bonus_xp = (float)ExperienceValue * 0.5f;
                    Manager.Get<LootManager>().AddExperienceGemsToLocation(bonus_xp, transform.position);
                }
            }
        }

        // The damage number, attack event and ingredient status effects run only when damage was
        // taken.
        if (took_damage)
        {
            if (VisuallyTakeDamage)
            {
                if(source == null || !source.IgnoreDamageInstance)
                    combatManager.OnDamageDealtAtLocation.Invoke(damage, transform.position, crit);
            }

            if (source != null)
                OnDamageTakenFromAttack.Invoke(source);
            
            if (source != null && source.SourceAbility != null && source.SourceAbility.ThirdIngredient == HerbType.Bubblebloom)
                TryAddStatusEffect(StatusEffect.GetRandomNegativeStatusEffect());
            
            if (source != null && source.SourceAbility != null && source.SourceAbility.FourthIngredient == HerbType.Bloodthistle)
                TryAddStatusEffect(new DecayStatusEffect());
        }

        // Counts every hit that reaches this point, including ones that dealt no damage.
        HitsTaken++;

        return took_damage;
    }

    /// <summary>
    /// Destroys the shield object if one exists and always clears HasShield.
    /// </summary>
    private void RemoveShield()
    {
        if (shieldInstance != null)
            Destroy(shieldInstance.gameObject);

        HasShield = false;
    }

    /// <summary>
    /// Wraith blocks knockback until the unit has taken an unshielded hit. Status-effect,
    /// sourceless and non-basic-attack hits push 0.1. Basic attacks use the character's knockback
    /// power × the attack's multiplier.
    /// </summary>
    protected override void ApplyKnockback(Attack source, StatusEffect status_effect_source = null)
    {

        if (levelManager.HasWraith && HitsTaken <= 0)
            return;

        // A status-effect source returns here even when it does not apply knockback.
        if (status_effect_source != null)
        {
            if (status_effect_source.ApplyKnockback)
                Knockback(SPAWN_TIME_IMMUNITY);

            return;
        }

        if (source == null)
        {
            Knockback(SPAWN_TIME_IMMUNITY);
            return;
        }

        // Attacks with knockback disabled never push, even with an override set.
        if (source.KnockbackDisabled)
            return;

        if (source.KnockbackOverride > 0)
        {
            Knockback(source.KnockbackOverride);
            return;
        }

        if (!source.IsBasicAttack)
        {
            Knockback(SPAWN_TIME_IMMUNITY);
        }
        else
        {
            Knockback(BasicAttackKnockbackPower * source.KnockbackMultiplier);
        }
    }

    #endregion

    private const float MINIMUM_UNIT_SPAWN_OFFSET_RANGE = .15f;
    private const float MAXIMUM_UNIT_SPAWN_OFFSET_RANGE = .25f;

    /// <summary>
    /// Each fly is offset 0.15–0.25 units on both axes with a random sign, so it lands in a square
    /// band around the parent and never within 0.15 of it on either axis.
    /// </summary>
    public void SpawnFlies(int fly_count)
    {
        for (int i = 0; i < fly_count; i++)
        {
            EnemyUnit _newFly = SpawnUnit(levelManager.FlyPrefab);

            Vector3 _positionOffset = Vector3.zero;

            float _verticalOffsetRange = UnityEngine.Random.Range(MINIMUM_UNIT_SPAWN_OFFSET_RANGE, MAXIMUM_UNIT_SPAWN_OFFSET_RANGE);
            float _verticalFlip = UnityEngine.Random.value < 0.5f ? 1 : -1;
            _positionOffset += Vector3.up * _verticalOffsetRange * _verticalFlip;

            float _horizontalOffsetRange = UnityEngine.Random.Range(MINIMUM_UNIT_SPAWN_OFFSET_RANGE, MAXIMUM_UNIT_SPAWN_OFFSET_RANGE);
            float _horizontalFlip = UnityEngine.Random.value < 0.5f ? 1 : -1;
            _positionOffset += Vector3.right * _horizontalOffsetRange * _horizontalFlip;

            _newFly.transform.position = transform.position + _positionOffset;
        }
    }

    /// <summary>
    /// The Monch spawns at this enemy's position through SpawnUnit, so it inherits facing, tags,
    /// scale and elite trait.
    /// </summary>
    public void SpawnMonch()
    {
        EnemyUnit _newMonch = SpawnUnit(levelManager.MonchPrefab);
        _newMonch.transform.position = transform.position;
    }

    /// <summary>
    /// Apples spawn through SpawnUnit like other enemies, at this enemy's position.
    /// </summary>
    public void SpawnApple()
    {
        EnemyUnit _newApple = SpawnUnit(levelManager.ApplePrefab);
        _newApple.transform.position = transform.position;
    }

    /// <summary>
    /// Bails out when the combat manager's per-frame attack or nova limits are reached. Otherwise
    /// it fires a silent, knockback-free nova whose hits call OnUnitHitByHealNova.
    /// </summary>
    private void HealArea()
    {
        if (!CombatManager.CanAddMoreAttacksThisFrame)
            return;

        if (!combatManager.CanAddMoreNovas())
            return;

        var particle_instance = GetNovaInstance();

        if (IsElite)
            particle_instance.startColor = GetEliteTraitColor();

        var nova_object = particle_instance.gameObject;
        nova_object.transform.position = transform.position;
        var nova = nova_object.gameObject.AddComponent<Nova>();
        nova.IsSilent = true;

        // The nova's size and its first Fire parameter both grow with this enemy's current scale.
        nova.transform.localScale *= GetScale() * BuffScale;

        float effective_decay = nu * GetScale();

        nova.Fire(transform.position, effective_decay, nv, 0);
        nova.OnAttackCollided.AddListener(OnUnitHitByHealNova);
        nova.KnockbackDisabled = true;
        // The heal amount depends on the caster's challenge level and is read back by the hit
        // handler.
        nova.RestorativeHealingValue = GetMaximumHealthToAdd();
    }

    /// <summary>
    /// Restores another healable enemy hit by this unit's heal nova. The caster itself is skipped.
    /// </summary>
    public void OnUnitHitByHealNova(Attack attack, Unit unit)
    {
        if(unit is EnemyUnit other)
        {
            if (other == this)
                return;

            if (!other.CanBeHealed)
                return;

            var healing_value = ((Nova)attack).RestorativeHealingValue;

            // The target's maximum health rises by the same amount it heals, through whichever
            // path its EffectiveMaxHealthPoints uses.
            if (other.MaxHealthPointsOverride > 0) other.MaxHealthPointsOverride += healing_value; else other.flatHealthIncrease += healing_value;
            other.Heal(healing_value, false);
            // Each nova hit adds 0.1 to the target's scale multiplier, so repeated heals keep
            // enlarging it.
            other.SetScaleMultiplier(other.scaleMultiplier + 0.1f, 0.5f);
        }
        else
            Debug.LogError("Trying to slow a non-enemy?");
    }

    /// <summary>
    /// Medium enemies give 10, Hard enemies 20, and every other challenge level 5.
    /// </summary>
    private int GetMaximumHealthToAdd()
    {
        switch (ChallengeLevel)
        {
            case EnemyChallengeLevel.Medium:
                return 10;
            case EnemyChallengeLevel.Hard:
                return 20;
            default:
                return 5;
        }
    }
}
