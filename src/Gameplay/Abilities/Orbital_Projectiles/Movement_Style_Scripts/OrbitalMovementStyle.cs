/*
 * Turns a Bullet into an orbital that circles a centre point taken from the player's position in
 * Awake. Each frame it moves its radius toward a target range and advances its angle in the
 * character sheet's orbit direction. Setup on the first Update turns the bullet's travel direction
 * into a starting angle and stores the bullet's range as the orbit's base range. When the sheet
 * has the third eye, the orbital can spawn lightning lasers as it lines up with a cardinal axis
 * from the player, and a ghost pistol fires the player's attack along such axes until its ammo
 * runs out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class OrbitalMovementStyle : AttackMovementStyle
{
    /// <summary>
    /// The flag is read from the character sheet on each access, so changing it reverses this
    /// orbital on its next Update.
    /// </summary>
    public bool Clockwise 
    { 
        get 
        { 
            return runManager.CharacterSheet.OrbitalsMoveClockwise; 
        } 
    }
    public bool RotateWithOrbit = true;
    public float RotationOffset;
    private bool previousDirectionWasClockwise;
    public bool IsGhostPistol = false;

    private const float RANGE_FACTOR = 0.8f;
    private const float PROJECTILE_SPEED_FACTOR = 0.3f;
    private const float LAZER_OFFSET_MAGNITUDE = 0.25f;
    private const float MAX_ORBIT_MOVEMENT_SPEED_LEVEL = 25f;
    private const float ORBITAL_SPEED_TOWARDS_TARGET_RANGE = 5f;
    private const float ORB_ANGLE_CATCHUP_RATIO = 0.035f;
    private const float DEFAULT_ANGLE_CATCHUP_RATIO = 0.01f;
    private const float DEFAULT_LERP_BLEND = 0.5f;
    private const float RELAXED_LERP_TIME = 0.2f;
    private const float THIRD_EYE_GRACE_PERIOD_SECONDS = 1f;
    private const float GHOST_GUN_GRACE_PERIOD_SECONDS = 0f;
    private const float MAX_THIRDEYE_ANGLE = 5f;
    private const float THIRD_EYE_CHANCE_TO_FIRE = 0.2f;
    private const float THIRD_EYE_BULLET_MAX_RANGE = 4.75f;
    private const float THIRD_EYE_BULLET_STAY_DURATION = 0.5f;
    private const float GHOST_PISTOL_MAX_TRIGGER_ANGLE = 5f;
    private const float GHOST_GUN_FIRING_SPIN_DURATION = 0.5f;
    private const int CARDINAL_DIRECTION_COUNT = 4;

    /// <summary>
    /// Angles are in radians measured from +y toward +x, matching x = sin and y = cos in Update:
    /// North starts above the centre, East to the right, South below and West to the left.
    /// </summary>
    private static Dictionary<Direction, float> startingAnglesByDirection = new Dictionary<Direction, float>()
    {
        { Direction.None, 0f },
        { Direction.North, 0f },
        { Direction.West, 1.5f * Mathf.PI },
        { Direction.South, 1f * Mathf.PI },
        { Direction.East, 0.5f * Mathf.PI },
    };

    private Vector2 centrePosition;
    private float currentAngle;
    /// <summary>
    /// This is overwritten in Awake with the player's projectile offset and again in
    /// SetOrbitDirection with the bullet's actual distance from the player.
    /// </summary>
    private float OrbitRadius = 0.25f;
    private float originalRange;
    /// <summary>
    /// Negative values mean no override; both overrides are used only when they are at least 0.
    /// </summary>
    public float TargetRangeOverride = -1;
    public float OrbitSpeedOverride = -1f;
    /// <summary>
    /// NaN means no catch-up is in progress, and Update checks for this with IsNaN.
    /// </summary>
    private float targetCatchupAngle = float.NaN;
    private float targetRange;
    private RunManager runManager;
    private CombatManager combatManager;
    private InputManager inputManager;
    private LevelManager levelManager;
    /// <summary>
    /// The field is static so that the static ApplyMovementStyleToBullet can use it even before any
    /// instance has run Awake, and it is fetched lazily there if needed.
    /// </summary>
    private static GameEventsManager gameEventsManager;
    public Vector2 Velocity = new Vector2(0f, 0f);
    public Bullet bullet;
    private Vector2 previousPosition;
    private LightningBoltAbility lightningBoltAbility;
    private Direction mostRecentThirdEyeTestDirection = Direction.None;
    private Direction mostRecentGhostPistolDirection = Direction.None;
    /// <summary>
    /// The default of 3 stays in place until SetAsGhostPistol copies the sheet's ammo count.
    /// </summary>
    private int ghostGunShotsRemaining = 3;
    private float startTime = -1;
    
    protected override void Awake()
    {
        base.Awake();

        runManager = Manager.Get<RunManager>();
        combatManager = Manager.Get<CombatManager>();
        inputManager = Manager.Get<InputManager>();
        gameEventsManager = Manager.Get<GameEventsManager>();
        levelManager = Manager.Get<LevelManager>();
        combatManager.AddOrbital(this);
        // The centre stays where the player was at spawn, and only Velocity moves it after that.
        centrePosition = runManager.PlayerInstance.transform.position;
        OrbitRadius = runManager.PlayerInstance.ProjectileOffset;

        bullet = (Bullet)this.attack;

        if (runManager.CharacterSheet.HasThirdEye)
        {
            lightningBoltAbility = new LightningBoltAbility();
            lightningBoltAbility.ApplyShocked = false;
            // Damage is copied from the bullet at this moment, so later changes to the bullet's
            // damage do not reach the lightning.
            lightningBoltAbility.DamageOverride = bullet.Damage;
        }

        bullet.SetParticleStatus(true);
        bullet.CanHitSameTargetMultipleTimes = true;
        bullet.IsOrbital = true;
        var collider = bullet.GetComponent<BoxCollider2D>();
        if (collider != null)
        {
            // The collider is made square, with its height set to its width.
            collider.size = new Vector2(collider.size.x, collider.size.x);
        }

        // This stores the current direction so that Update can detect a reversal.
        previousDirectionWasClockwise = Clockwise;
        startTime = Time.time;
    }

    public void RemoveOrbital()
    {
        if (bullet == null) { return; }

        combatManager.RemoveOrbital(this);
        bullet.Die();
    }

    private void OnDestroy()
    {
        combatManager.RemoveOrbital(this);
    }

    public void SetTargetCatchupAngle(float angle)
    {
        // The target is moved into the current revolution. For example, with currentAngle at 7
        // rad, one loop is counted, so an angle of 0.5 becomes about 6.78. A negative angle of
        // -0.5 floors to -1 loop and shifts the target down one revolution.
        int loops_completed = Mathf.FloorToInt(currentAngle / (2 * Mathf.PI));
        targetCatchupAngle = angle + loops_completed * (2 * Mathf.PI);
    }

    public static OrbitalMovementStyle ApplyMovementStyleToBullet(Bullet bullet, float delay = 0f, UnityAction<OrbitalMovementStyle> on_added = null)
    {
        if (bullet == null) { return null; }
        var existing_movement_style = bullet.GetComponent<OrbitalMovementStyle>();
        // An existing component is returned as it is, so a bullet never gets two orbital styles
        // from this method.
        if (existing_movement_style)
        {
            return existing_movement_style;
        }

        OrbitalMovementStyle style = null;
        // With no delay, the style is attached and the callback runs immediately. Otherwise the
        // method returns null now and attaches the style when the timed event ends.
        if (delay <= 0)
        {
            style = bullet.gameObject.AddComponent<OrbitalMovementStyle>();
            on_added?.Invoke(style);
        }
        else
        {
            if (gameEventsManager == null)
            {
                gameEventsManager = Manager.Get<GameEventsManager>();
            }

            var timed_event = gameEventsManager.AddTimedEvent(delay);
            // The order matters: the bullet goes at index 0 and the optional callback at index 1,
            // because the handler reads them by position.
            timed_event.AssociatedObjects.Add(bullet);
            if (on_added != null)
            {
                timed_event.AssociatedObjects.Add(on_added);
            }
            timed_event.OnTimedEventEnded.AddListener(OnApplyMovementStyleTimedEvent);
        }

        return style;
    }

    private static void OnApplyMovementStyleTimedEvent(TimedEvent timed_event)
    {
        object bullet_object = timed_event.AssociatedObjects[0];
        if (bullet_object == null) { return; }
        Bullet bullet = bullet_object as Bullet;
        // This check uses Unity's overloaded equality on the Bullet-typed reference, so it also
        // catches a bullet destroyed during the delay, which the plain object check above does
        // not.
        if (bullet == null) { return; }

        UnityAction<OrbitalMovementStyle> on_added = null;
        // A count of 2 means a callback was stored along with the bullet.
        if (timed_event.AssociatedObjects.Count == 2)
        {
            on_added = (UnityAction<OrbitalMovementStyle>)timed_event.AssociatedObjects[1];
        }

        ApplyMovementStyleToBullet(bullet, 0f, on_added);
    }

    /// <summary>
    /// Speed is chosen in this order: the override, then the sheet's projectile speed when there is
    /// no bullet, then the sheet's orbital speed capped at 25 for bullets that use it, and finally
    /// the bullet's own speed. Each is scaled by 0.3 into radians per second, so an orbital speed
    /// of 30 becomes 25 and then 7.5.
    /// </summary>
    private float GetNormalisedProjectileSpeed()
    {
        if (OrbitSpeedOverride >= 0f)
        {
            return OrbitSpeedOverride * PROJECTILE_SPEED_FACTOR;
        }

        if (bullet == null)
        {
            return runManager.CharacterSheet.ProjectileSpeed * PROJECTILE_SPEED_FACTOR;
        }

        if (bullet.UsesOrbitalSpeed)
        {
            return Mathf.Min(MAX_ORBIT_MOVEMENT_SPEED_LEVEL, runManager.CharacterSheet.OrbitalSpeed) * PROJECTILE_SPEED_FACTOR;
        }

        return bullet.MovementSpeed * PROJECTILE_SPEED_FACTOR;
    }

    /// <summary>
    /// This gives the radius change in units per second; orbs use a fixed 5.
    /// </summary>
    private float GetOrbitalAccelerationSpeed()
    {
        if (bullet == null)
        {
            return runManager.CharacterSheet.ProjectileSpeed * PROJECTILE_SPEED_FACTOR * 2f;
        }
        
        if (bullet.IsOrb)
        {
            return ORBITAL_SPEED_TOWARDS_TARGET_RANGE;
        }

        return bullet.MovementSpeed * PROJECTILE_SPEED_FACTOR * 2f;
    }

    /// <summary>
    /// The override is scaled by 0.8. Otherwise the target is 80% of the original range, or the
    /// sheet's unscaled orbital range for orbs, capped by the sheet's absolute maximum. For
    /// example, an original range of 10 gives 8, and a cap of 6 brings that down to 6.
    /// </summary>
    private float GetTargetRange()
    {
        if (TargetRangeOverride >= 0)
        {
            return TargetRangeOverride * RANGE_FACTOR;
        }
        
        float target_range = originalRange * RANGE_FACTOR;
        
        if (bullet.IsOrb)
        {
            target_range = runManager.CharacterSheet.OrbitalRange;
        }

        return Mathf.Min(runManager.CharacterSheet.AbsoluteMaximumRangeForOrbitals, target_range);
    }

    private float GetAngleCatchupRatio()
    {
        if (bullet.IsOrb) {
            return ORB_ANGLE_CATCHUP_RATIO;
        }

        return DEFAULT_ANGLE_CATCHUP_RATIO;
    }

    void Update()
    {
        // Setup runs again on any frame while originalRange is still 0, as well as whenever a
        // travel direction has been set.
        if(bullet.TravelDirection != Direction.None || originalRange == 0f)
        {
            SetOrbitDirection();
        }

        if (previousDirectionWasClockwise != Clockwise)
        {
            // The collider is restarted once per reversal, and the stored flag is then updated so
            // that this happens only on the change.
            bullet.RestartCollider();
            previousDirectionWasClockwise = Clockwise;
        }

        targetRange = GetTargetRange();
        float delta_range = Mathf.Sign(targetRange - OrbitRadius);
        float normalised_projectile_speed = GetNormalisedProjectileSpeed();
        // The radius moves toward its target without overshooting. For example, a radius of 1, a
        // target of 3, a rate of 3 and a deltaTime of 0.1 give a new radius of 1.3, and a gap
        // smaller than one step is closed exactly.
        float change_in_range = Mathf.Min(GetOrbitalAccelerationSpeed() * Time.deltaTime, Mathf.Abs(targetRange - OrbitRadius));

        OrbitRadius += change_in_range * delta_range;

        // Velocity defaults to zero, which keeps the centre fixed.
        centrePosition += Velocity * Time.deltaTime;
        currentAngle += Clockwise ? normalised_projectile_speed * Time.deltaTime : -normalised_projectile_speed * Time.deltaTime;

        if (!float.IsNaN(targetCatchupAngle))
        {
            // The target advances at the orbit speed so that the catch-up chases a moving point.
            // Lerp closes 3.5% of the gap per frame for orbs and 1% otherwise, and the catch-up
            // ends once the two are within 0.01 rad.
            targetCatchupAngle += Clockwise ? normalised_projectile_speed * Time.deltaTime : -normalised_projectile_speed * Time.deltaTime;

            currentAngle = Mathf.Lerp(currentAngle, targetCatchupAngle, GetAngleCatchupRatio());

            if(Mathf.Abs(currentAngle - targetCatchupAngle) < 0.01f)
            {
                targetCatchupAngle = float.NaN;
            }
        }

        // Using sin for x and cos for y puts angle 0 at the top and makes increasing angles move
        // clockwise.
        float x = Mathf.Sin(currentAngle) * OrbitRadius;
        float y = Mathf.Cos(currentAngle) * OrbitRadius;

        if (runManager.CharacterClass is ArcherClass)
        {
            x += bullet.DefaultOffset.x;
            y += bullet.DefaultOffset.y;
        }

        previousPosition = bullet.attackRigidbody.position;
        // Moving halfway toward the orbit point each frame smooths jumps, such as those after
        // setup resets the angle or radius.
        bullet.attackRigidbody.position = Vector3.Lerp(
        bullet.attackRigidbody.position, centrePosition + new Vector2(x,y), DEFAULT_LERP_BLEND);
        Vector2 dir = bullet.attackRigidbody.position - previousPosition;
        bullet.RangeTravelled += dir.magnitude;

        if (RotateWithOrbit)
        {
            Vector2 normalisedDir = dir.normalized;
            var quat = Quaternion.AngleAxis(Mathf.Atan2(normalisedDir.y, normalisedDir.x) * Mathf.Rad2Deg + RotationOffset, Vector3.forward);
            // The sprite eases 20% per frame toward its movement heading plus RotationOffset
            // degrees.
            transform.rotation = Quaternion.Lerp(transform.rotation, quat, RELAXED_LERP_TIME);
        }

        // The third eye waits until more than 1 second after Awake and runs only during combat.
        // The ghost pistol's grace of 0 lets it start on any frame after spawn.
        if (Time.time - startTime > THIRD_EYE_GRACE_PERIOD_SECONDS && runManager.CharacterSheet.HasThirdEye 
            && levelManager.CombatInProgress)
        {
            UpdateThirdEye();
        }

        if (Time.time - startTime > GHOST_GUN_GRACE_PERIOD_SECONDS && IsGhostPistol
            && levelManager.CombatInProgress)
        {
            UpdateGhostPistol();
        }
    }

    private void UpdateThirdEye()
    {
        Vector3 from_player = transform.position - runManager.PlayerInstance.transform.position;
        // The Direction values 0 to 3 are each checked against the orbital's bearing from the
        // player.
        for (int i = 0; i < CARDINAL_DIRECTION_COUNT; ++i)
        {
            Direction dir = (Direction)i;
            if (dir == mostRecentThirdEyeTestDirection)
            {
                // Skipping the last matched direction means each pass through the 5-degree cone on
                // an axis gives one 20% roll, and that axis is checked again only after another
                // axis has matched.
                continue;
            }

            if (Vector3.Angle(InputManager.DirectionVectors[dir], from_player) < MAX_THIRDEYE_ANGLE)
            {
                mostRecentThirdEyeTestDirection = dir;
                if (Random.value < THIRD_EYE_CHANCE_TO_FIRE)
                {
                    CreateThirdEyeLaser(dir);
                }
            }
        }
    }

    private Vector3 GetLazerOffset(Direction direction)
    {
        switch (direction)
        {
            // corrects some unaligned pixels on the bullet sprites, they're not uniformly dimensioned etc
            case Direction.North:
                return new Vector2(LAZER_OFFSET_MAGNITUDE, -LAZER_OFFSET_MAGNITUDE * 2);
            case Direction.South:
                return new Vector2(-LAZER_OFFSET_MAGNITUDE, LAZER_OFFSET_MAGNITUDE * 2);
            case Direction.East:
                return new Vector2(-LAZER_OFFSET_MAGNITUDE * 2, -LAZER_OFFSET_MAGNITUDE);
            case Direction.West:
                return new Vector2(LAZER_OFFSET_MAGNITUDE * 2, LAZER_OFFSET_MAGNITUDE);
            default: 
                return new Vector2(LAZER_OFFSET_MAGNITUDE, LAZER_OFFSET_MAGNITUDE);
        }
    }

    private void CreateThirdEyeLaser(Direction direction)
    {
        // A speed override of 0 freezes the orbit angle while the laser is showing, although the
        // radius still moves. OnLazerEventEnded restores the normal speed after 0.5 s.
        OrbitSpeedOverride = 0f;
        // The ability is created here if Awake did not create it, for example when the third eye
        // was gained after this orbital spawned.
        if (lightningBoltAbility == null)
        {
            lightningBoltAbility = new LightningBoltAbility();
            lightningBoltAbility.ApplyShocked = false;
            lightningBoltAbility.DamageOverride = bullet.Damage;
        }
        lightningBoltAbility.ForceUseFromDirection(direction);
        Bullet new_bullet = lightningBoltAbility.MostRecentBullet;
        if (new_bullet == null)
        {
            return;
        }

        // The laser is placed 4.75 units along the firing direction from the orbital, plus a
        // per-direction sprite correction.
        Vector3 offset_from_player = (Vector3)(InputManager.DirectionVectors[direction] * THIRD_EYE_BULLET_MAX_RANGE);

        new_bullet.transform.position = transform.position + offset_from_player + GetLazerOffset(direction);
        new_bullet.FadeIn = false;
        // Only a bullet with a positive maximum duration is extended, and it gains 0.5 s to cover
        // the pause.
        if (bullet.MaxDuration > 0)
        {
            bullet.MaxDuration += THIRD_EYE_BULLET_STAY_DURATION;
        }

        TimedEvent timed_event = gameEventsManager.AddTimedEvent(THIRD_EYE_BULLET_STAY_DURATION);
        timed_event.OnTimedEventEnded.AddListener(OnLazerEventEnded);
    }

    private void OnLazerEventEnded(TimedEvent timed_event)
    {
        OrbitSpeedOverride = -1f;
    }

    public void SetAsGhostPistol()
    {
        IsGhostPistol = true;
        // Ammo is taken from the character sheet at the moment of conversion.
        ghostGunShotsRemaining = runManager.CharacterSheet.GhostPistolAmmo;
    }
    
    private void UpdateGhostPistol()
    {
        Vector3 from_player = transform.position - runManager.PlayerInstance.transform.position;
        for (int i = 0; i < CARDINAL_DIRECTION_COUNT; ++i)
        {
            Direction dir = (Direction)i;
            if (dir == mostRecentGhostPistolDirection)
            {
                continue;
            }

            // This uses the same one-shot-per-axis rule as the third eye, but every match fires,
            // with no chance roll, and raises OnGhostPistolFired first.
            if (Vector3.Angle(InputManager.DirectionVectors[dir], from_player) < GHOST_PISTOL_MAX_TRIGGER_ANGLE)
            {
                mostRecentGhostPistolDirection = dir;
                runManager.OnGhostPistolFired.Invoke();
                
                FireBasicAttack(dir);
            }
        }
    }

    private void FireBasicAttack(Direction direction)
    {
        OrbitSpeedOverride = 0f; // Make the Ghost Pistol you fire stop
        // Animate the gun firing
        base.transform.DORotate(new Vector3(0, 0, 360), GHOST_GUN_FIRING_SPIN_DURATION, RotateMode.FastBeyond360);
        // After the 0.5 s spin, FireBasicAttackEnded restores the orbit speed and uses up one
        // shot.
        TimedEvent timed_event = gameEventsManager.AddTimedEvent(GHOST_GUN_FIRING_SPIN_DURATION);
        timed_event.AssociatedObjects.Add(direction);
        timed_event.OnTimedEventEnded.AddListener(FireBasicAttackEnded);
        // Firing south flips the x scale negative and firing north makes it positive, while east
        // and west keep the current flip.
        if (direction == Direction.South)
        {
            base.transform.localScale = new Vector3(-1 * Mathf.Abs(base.transform.localScale.x),
                base.transform.localScale.y,
                base.transform.localScale.z);
        }
        if (direction == Direction.North)
        {
            base.transform.localScale = new Vector3(Mathf.Abs(base.transform.localScale.x),
                base.transform.localScale.y,
                base.transform.localScale.z);
        }
        float original_offset = runManager.CharacterSheet.ProjectileOffset;
        // The sheet's projectile offset is swapped for the pistol's distance along the firing
        // axis, so the player's attack starts level with the pistol, and it is restored right
        // after. For example, a pistol 2 units above the player that fires north uses an offset of
        // 2.
        runManager.CharacterSheet.ProjectileOffset = GetOffset(direction);
        runManager.PlayerInstance.ExecuteAttack(direction, false, false);
        runManager.CharacterSheet.ProjectileOffset = original_offset;
    }

    private float GetOffset(Direction direction)
    {
        if (direction == Direction.East || direction == Direction.West)
        {
            return Mathf.Abs(runManager.PlayerInstance.transform.position.x - transform.position.x);
        }
        return Mathf.Abs(runManager.PlayerInstance.transform.position.y - transform.position.y);
    }

    private void FireBasicAttackEnded(TimedEvent timed_event)
    {
        OrbitSpeedOverride = -1f;
        // One shot is used up per completed spin, so the default of 3 allows three shots before
        // the pistol dies.
        ghostGunShotsRemaining--;
        if (ghostGunShotsRemaining <= 0)
        {
            // Despawn this Ghost Pistol
            attack.Die();
            return;
        }
    }

    private void SetOrbitDirection() {
        if (bullet.TravelDirection == Direction.None)
        {
            // With no travel direction, the player's current input direction is used as the
            // starting side.
            bullet.TravelDirection = inputManager.CurrentInputDirection;
        }
        currentAngle = startingAnglesByDirection[bullet.TravelDirection]; // fine for nsew, not used for others
        
        originalRange = bullet.Range;
        // The radius is reset to the bullet's real distance from the player, so the orbit starts
        // where the bullet is and then moves toward the target range.
        OrbitRadius = Vector2.Distance((Vector2)runManager.PlayerInstance.transform.position, (Vector2)transform.position);
        if (originalRange == 0f)
        {
            // A zero bullet range falls back to the sheet's range.
            originalRange = runManager.CharacterSheet.Range;
        }
        bullet.SetRange(-1f);
        // Clearing the travel direction stops Update from repeating this setup once originalRange
        // is non-zero.
        bullet.TravelDirection = Direction.None;
        bullet.SetColliderStretchSetting(ColliderStretchSetting.None);
    }
}
