/*
 * Bullet is an Attack that moves along its TravelDirection on every physics step. It tracks how
 * far it is from the player so that damage, speed and colour can scale with distance and with time
 * alive. Fire sets the direction, start point, speed and range, then fires the base and sizes the
 * box collider. FixedUpdate moves the bullet, removes it once it goes offscreen, and raises
 * OnMaxRangeReached when it passes Range. Collisions count pierces and kill the bullet once the
 * pierce allowance is exceeded. Die raises OnAttackDied and can shrink the bullet over DeathTime
 * before the base Die runs.
 */
using DG.Tweening;
using UnityEngine;

public class Bullet : Attack
{
    private Tween moveTween;

    public Direction TravelDirection;

    protected float baseMovementSpeed;

    /// <summary>
    /// Cap applied in MovementSpeed, so speed gained from range never exceeds 40 units per second.
    /// </summary>
    private const float MAX_MOVEMENT_SPEED = 40;

    public float RangeTravelled = 0;
    public float BobSpeed = 0;
    public float BobOffset = 0;

    public bool DestroyedByRange = false;
    public bool StopMovement = false;

    public Transform TransformToRotate;
    public float ConstantRotationRate;
    public ColliderStretchSetting ColliderStretchSetting = ColliderStretchSetting.None;

    public float MovementSpeed
    {
        get
        {
            // For example, base 10 with 0.5 per unit after 8 units travelled gives 14. The cap of
            // 40 applies after the addition.
            return Mathf.Min(MAX_MOVEMENT_SPEED, baseMovementSpeed + (MovementSpeedPerRangeTravelled * RangeTravelled));
        }
    }
    public float Range
    {
        get; protected set;
    }
    public float DamagePerRangeTravelled = 0;
    public int MaximumDamageAddedFromRangeTravelled = 0;
    public float MovementSpeedPerRangeTravelled;

    public float DamagePerRangeSecondSurvived = 0;
    public int MaximumDamagePerSecondSurvived = 0;

    private float spawnTime;
    public float TimeSurvived
    {
        get
        {
            // spawnTime is set by Fire and ResetSpawnTime, so this restarts whenever either is
            // called.
            return Time.time - spawnTime;
        }
    }
    public override int Damage
    {
        get
        {
            // Each bonus is floored, then capped. For example, 0.3 per unit over 10 units gives 3,
            // limited by MaximumDamageAddedFromRangeTravelled. While a maximum is left at 0, its
            // bonus adds nothing.
            return base.Damage 
                + Mathf.Min(MaximumDamageAddedFromRangeTravelled, Mathf.FloorToInt(DamagePerRangeTravelled * RangeTravelled)) 
                + Mathf.Min(MaximumDamagePerSecondSurvived, Mathf.FloorToInt(DamagePerRangeSecondSurvived * TimeSurvived));
        }
    }

    public AttackEvent OnMaxRangeReached = new AttackEvent();
    public float DeathTime = .1f;

    public float SizeOverride = 1;
    public float MovementSpeedRatioOverride = 1;

    public bool DestroyOnRangeReached = true;
    public bool DestroyWhenOffscreen = true;
    public bool DestroyOnDie = true;
    public bool FadeIn = true;

    public void AddMovementSpeed(float increase)
    {
        baseMovementSpeed += increase;
    }
    public void SetMovementSpeedRatioOverride(float speed_override)
    {
        // Multiplies the current base speed, so two calls compound. The stored value is only the
        // last ratio passed in.
        baseMovementSpeed *= speed_override;
        MovementSpeedRatioOverride = speed_override;
    }
    public void SetSizeOverride(float size_override)
    {
        // Sets an absolute uniform scale, which replaces any earlier scale change.
        transform.localScale = Vector3.one * size_override;
        SizeOverride = size_override;
    }

    /// <summary>
    /// Measured from DefaultOffset, the Fire position, along the travel axis and positive in the
    /// direction of travel. Any other direction returns 0, so it never counts as offscreen.
    /// </summary>
    protected float DistanceTravelled
    {
        get
        {
            switch (TravelDirection)
            {
                case Direction.North:
                    return transform.position.y - DefaultOffset.y;
                case Direction.South:
                    return DefaultOffset.y - transform.position.y;
                case Direction.East:
                    return transform.position.x - DefaultOffset.x;
                case Direction.West:
                    return DefaultOffset.x - transform.position.x;
                default:
                    return 0;
            }
        }
    }
    private const float DISTANCE_TRAVELLED_FOR_OFFSCREEN = 8;
    public bool HasTravelledOffscreen
    {
        get
        {
            // Counts as offscreen only after more than 8 units from the start point.
            return DistanceTravelled > DISTANCE_TRAVELLED_FOR_OFFSCREEN;
        }
    }
    public Vector2 DefaultOffset;
    private bool defaultBoxColliderSizePopulated;
    private Vector2 defaultBoxColliderSize = Vector2.one;
    private Vector3 bobDirection;
    private Vector3 GetBobDirection
    {
        get
        {
            if(TravelDirection == Direction.East || TravelDirection == Direction.West)
            {
                return Vector3.up;
            }
            if(TravelDirection == Direction.North || TravelDirection == Direction.South)
            {
                // Vertical travellers bob sideways. Fire picks left or right at random once.
                return Random.value <= .5f ? Vector3.right : Vector3.left;
            }
            return Vector3.zero;
        }
    }

    protected Tween movementOverrideTween;

    private Color primaryColour = Color.white;
    /// <summary>
    /// Range, bonus damage and spawn time are set before base.Fire, which receives the derived
    /// MovementSpeed rather than the raw speed. The primary colour is captured afterwards so later
    /// damage-scaling blends start from it.
    /// </summary>
    public override void Fire(Direction direction, Vector2 position, float _range, float speed, int bonus_damage)
    {
        TravelDirection = direction;
        DefaultOffset = position;
        transform.position = position;
        baseMovementSpeed = speed;

        SetRange(_range);

        BonusDamage = bonus_damage;

        ResetSpawnTime();

        bobDirection = GetBobDirection;

        base.Fire(direction, position, _range, MovementSpeed, bonus_damage);

        primaryColour = GetPrimaryColor();

        // Runs after TravelDirection is set, because directional stretching depends on it.
        RefreshColliderStetchSetting();
    }
    public override void SetColor(Color color)
    {
        base.SetColor(color);

        primaryColour = GetPrimaryColor();
    }
    public void ResetSpawnTime()
    {
        spawnTime = Time.time;
    }
    public void SetColliderStretchSetting(ColliderStretchSetting collider_stretch_setting)
    {
        this.ColliderStretchSetting = collider_stretch_setting;
        RefreshColliderStetchSetting();
    }
    /// <summary>
    /// Only box colliders are resized. A positive size override replaces everything else. Otherwise
    /// the first call records the original size, so later refreshes start from it instead of adding
    /// the 100-unit stretch again.
    /// </summary>
    private void RefreshColliderStetchSetting()
    {
        BoxCollider2D box_collider = attackCollider as BoxCollider2D;

        if(box_collider == null)
        {
            return;
        }

        if(colliderSizeOverride > 0)
        {
            box_collider.size = Vector2.one * colliderSizeOverride;

            if (colliderOverrideUseDirectionalHeight)
            {
                // Adds 100 on the axis across the travel direction, making a long strip.
                box_collider.size += 100 * (TravelDirection == Direction.East || TravelDirection == Direction.West ? Vector2.up : Vector2.right);
            }
            return;
        }

        if (!defaultBoxColliderSizePopulated)
        {
            defaultBoxColliderSize = box_collider.size;
            defaultBoxColliderSizePopulated = true;
        }

        box_collider.size = defaultBoxColliderSize;
        if (ColliderStretchSetting == ColliderStretchSetting.None)
        {
            return;
        }
        if(ColliderStretchSetting == ColliderStretchSetting.General_With_Reset)
        {
            // General_With_Reset first resets to 1x1, so the result is 1 wide and 101 tall.
            box_collider.size = Vector2.one;
        }
        if (ColliderStretchSetting == ColliderStretchSetting.General || ColliderStretchSetting == ColliderStretchSetting.General_With_Reset)
        {
            box_collider.size += 100 * Vector2.up;
        }
        else
        {
            // Any other setting stretches across the lane: vertically for east and west travel,
            // horizontally for north and south.
            box_collider.size += 100 * (TravelDirection == Direction.East || TravelDirection == Direction.West ? Vector2.up : Vector2.right);
        }
    }
    public void SetRange(float range)
    {
        Range = range;
    }
    protected override void Update()
    {
        base.Update();

        // RestartCollider only disables the collider. It is turned back on here on the next
        // Update, not in the same call.
        if (pendingColliderRestart)
        {
            attackCollider.enabled = true;
            pendingColliderRestart = false;
        }

        // Abs lets a negative rate spin the other way. TransformToRotate falls back to this
        // transform on first use.
        if(Mathf.Abs(ConstantRotationRate) > 0)
        {
            if (TransformToRotate == null)
            {
                TransformToRotate = transform;
            }
            TransformToRotate.Rotate(Vector3.forward * ConstantRotationRate * Time.deltaTime);
        }

        UpdateColor();
    }
    private void FixedUpdate()
    {
        // Movement runs on the physics step. StopMovement freezes it without affecting Update's
        // rotation or colour.
        if (StopMovement)
        {
            return;
        }
        UpdateMovement();
    }
    private void UpdateColor()
    {
        // Only bullets that gain damage from range or time change colour.
        if(DamagePerRangeTravelled <= 0 && DamagePerRangeSecondSurvived <= 0)
        {
            return;
        }

        float range_to_max = 25;

        float min = DamagePerRangeTravelled * RangeTravelled + DamagePerRangeSecondSurvived * TimeSurvived;

        float alpha = primaryColour.a;

        Color new_colour = Manager.Get<ColourManager>().GetGeneralAbilityColour();
        new_colour.a = alpha;

        // The blend factor is the uncapped bonus divided by 25, and Color.Lerp clamps it at 1. For
        // example, a bonus of 12.5 gives a half blend toward the ability colour, keeping the
        // original alpha.
        SetColor(Color.Lerp(primaryColour, new_colour, min / range_to_max));
    }
    protected virtual void Start()
    {
        if (FadeIn)
        {
            // The scale at Start is the target, and DOTween grows the bullet to it from zero over
            // 0.25 seconds.
            Vector3 full_scale = transform.localScale;
            transform.localScale = Vector3.zero;
            transform.DOScale(full_scale, .25f);
        }
    }
    public void UpdateMovement()
    {
        // The offscreen check comes before moving, so an offscreen bullet is removed instantly
        // without raising the range event.
        if (HasTravelledOffscreen && DestroyWhenOffscreen)
        {
            DieInstant();
            return;
        }

        Move();

        // A negative Range turns off the limit. RangeTravelled here is the value set during this
        // step's Move.
        if(Range >= 0 && RangeTravelled > Range)
        {
            OnRangeReached();
        }
    }
    protected virtual void Move()
    {
        // While a knockback or other override tween or a MovementStyle controls the bullet, normal
        // movement and range tracking are skipped.
        if(movementOverrideTween != null || MovementStyle != null)
        {
            return;
        }


        float distance = MovementSpeed * Time.fixedDeltaTime;

        Vector2 new_position = attackRigidbody.position + InputManager.DirectionVectors[TravelDirection] * distance;

        if (TravelDirection == Direction.East || TravelDirection == Direction.West)
        {
            // RangeTravelled is the distance to the player along the travel axis minus 0.5, not
            // the distance from the spawn point. It uses the position from before this step's
            // move.
            RangeTravelled = Mathf.Abs(attackRigidbody.position.x - runManager.PlayerInstance.transform.position.x) - .5f;
        }
        else if (TravelDirection == Direction.North || TravelDirection == Direction.South)
        {
            RangeTravelled = Mathf.Abs(attackRigidbody.position.y - runManager.PlayerInstance.transform.position.y) - .5f;
        }

        if (BobSpeed <= 0)
        {
            attackRigidbody.position = new_position;
            return;
        }
        // PingPong swings between 0 and BobOffset. The coordinate across the travel axis is pinned
        // to DefaultOffset, so bobbing never drifts.
        Vector2 boon_bob_offset = bobDirection * Mathf.PingPong(spawnTime + (Time.time * BobSpeed), BobOffset);

        if (TravelDirection == Direction.East || TravelDirection == Direction.West)
        {
            new_position = new Vector2(new_position.x, DefaultOffset.y) + boon_bob_offset;
        }
        else if (TravelDirection == Direction.North || TravelDirection == Direction.South)
        {
            new_position = new Vector2(DefaultOffset.x, new_position.y) + boon_bob_offset;
        }
        attackRigidbody.position = new_position;

    }
    public virtual void OnRangeReached()
    {
        // The event fires first. DestroyedByRange is flagged only when the bullet was told to die
        // and DestroyOnDie is set.
        OnMaxRangeReached.Invoke(this);
        if (DestroyOnRangeReached)
        {
            Die();

            if (DestroyOnDie)
            {
                DestroyedByRange = true;
            }
        }
    }
    public override void OnUnitCollision(Unit u, Vector3 collision_point)
    {
        // Only living units that accept hits from this direction and this source count.
        if(!u.Dead && u.CanBeHitFromDirection(TravelDirection) && u.CanBeHitFromSource(this))
        {
            base.OnUnitCollision(u, collision_point);

            bool pierced_without_effect = false;

            EnemyUnit asEnemy = u as EnemyUnit;
            if (asEnemy != null)
            {
                // Shrunk enemies pass through without using a pierce. So do enemies with any
                // status effect, for basic attacks when the pierce-status perk is active.
                pierced_without_effect = asEnemy.Shrunk;

                if (IsBasicAttack && runManager.CharacterSheet.PierceStatusEffects && asEnemy.HasAnyStatusEffect())
                {
                    pierced_without_effect = true;
                }
            }
            if(!pierced_without_effect)
            {
                OnPierced(u);

                // The bullet dies once counted pierces exceed Piercing. With Piercing 2, the third
                // counted hit gives 2 - 3 < 0.
                if (Piercing - timesPierced < 0)
                {
                    DieFromCollision();
                }
            }
        }
    }
    public virtual void ReduceTimesPierced(int reduction)
    {
        // Clamped at zero, so restoring hits never gives more than the full allowance.
        timesPierced = Mathf.Max(0, timesPierced - reduction);
    }
    public virtual void ResetPiercing()
    {
        timesPierced = 0;
    }
    protected virtual void DieFromCollision()
    {
        Die();
    }
    public override void Die()
    {
        // Raised on every call, before the DestroyOnDie and Dead checks.
        OnAttackDied.Invoke(this);

        if (!DestroyOnDie)
        {
            return;
        }

        if (Dead)
        {
            return;
        }

        if(moveTween != null)
        {
            moveTween.Kill(false);
        }

        RemoveTrailParticles();

        if (DeathTime > 0)
        {
            // With a positive DeathTime the bullet shrinks to zero first, and the base Die runs
            // when the tween completes.
            transform.DOScale(0, DeathTime).onComplete += delegate
            {
                base.Die();
            };
        }
        else
        {
            base.Die();
        }
    }
    /// <summary>
    /// Hook for subclasses. Helper excludes enemies that deal no damage to helpers.
    /// </summary>
    protected virtual bool UnitCountsAsPierce(Unit u)
    {
        return true;
    }

    public virtual void OnPierced(Unit u)
    {
        if (!UnitCountsAsPierce(u))
        {
            return;
        }
        timesPierced++;
    }
    public void RestartCollider()
    {
        attackCollider.enabled = false;
        pendingColliderRestart = true;
    }
    /// <summary>
    /// A positive size takes priority in RefreshColliderStetchSetting. Zero or less falls back to
    /// the stretch settings.
    /// </summary>
    public void OverrideColliderSize(float collider_size, bool use_directional_height = false)
    {
        colliderOverrideUseDirectionalHeight = use_directional_height;
        colliderSizeOverride = collider_size;
        RefreshColliderStetchSetting();
    }

    protected override bool CanBeStruck(Attack attack)
    {
        // After the base check, orbitals can be struck by anything. Another bullet strikes this
        // one only when both travel in the same direction. Non-bullet attacks are always allowed.
        if (!base.CanBeStruck(attack))
        {
            return false;
        }
        if (IsOrbital)
        {
            return true;
        }
        Bullet asBullet = attack as Bullet;

        return asBullet == null || asBullet.TravelDirection == TravelDirection;
    }
}
