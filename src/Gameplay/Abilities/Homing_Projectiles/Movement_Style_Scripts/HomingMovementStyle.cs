/*
 * Steers a Bullet toward the nearest eligible living enemy, or back toward the player when no
 * enemy qualifies, by flying along the transform's right axis and turning toward the target at a
 * capped rate each frame. On the first frame it converts the bullet's initial travel direction
 * into a starting rotation and then clears that direction. It registers with CombatManager in
 * Awake and unregisters through RemoveHomingObject or OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomingMovementStyle : AttackMovementStyle
{
    public float MovementSpeed;
    public float RotationSpeed = 1f;

    private EnemyUnit closestEnemyUnit;
    private float targetMovementSpeed;
    private LevelManager levelManager;
    private RunManager runManager;
    private CombatManager combatManager;
    private Bullet bullet;

    private const float MAX_HOMING_RANGE = 2.5f;
    private const float LOCK_ON_HOMING_RANGE = 1.5f;
    private const float LOCK_ON_DISTANCE_FROM_PLAYER = 5f;
    private const float SENTINEL_INFINITY = 1e7f;

    protected override void Awake()
    {
        base.Awake();

        levelManager = Manager.Get<LevelManager>();
        runManager = Manager.Get<RunManager>();
        combatManager = Manager.Get<CombatManager>();
        combatManager.AddHomingObject(this);

        bullet = (Bullet)this.attack;
        bullet.SetParticleStatus(true);
        targetMovementSpeed = bullet.MovementSpeed;
        // The turn rate in degrees per second scales with bullet speed and overrides the inspector
        // value, so a speed of 5 gives 200 degrees per second.
        RotationSpeed = bullet.MovementSpeed * 40f;
    }

    private void Update()
    {
        // The travel direction is used only once; resetting it to None stops later frames from
        // snapping the rotation back.
        if (bullet.TravelDirection != Direction.None)
        {
            Vector3 travel_direction = (Vector3)InputManager.DirectionVectors[bullet.TravelDirection];
            transform.rotation = GetTargetRotationForDirection(travel_direction);
            bullet.TravelDirection = Direction.None;
        }
        // Speed closes 25% of the gap each frame, so from 0 toward 5 it goes 0, 1.25, 2.19; this
        // rate depends on frame count rather than time.
        MovementSpeed = Mathf.Lerp(MovementSpeed, targetMovementSpeed, 0.25f);
        closestEnemyUnit = GetClosestEnemyUnit();
        // The bullet moves before it rotates, so a new heading takes effect on the following
        // frame.
        bullet.attackRigidbody.position = transform.position + transform.right * MovementSpeed * Time.deltaTime;
        UpdateRotation();
    }

    public void RemoveHomingObject()
    {
        if (bullet == null) { return; }

        combatManager.RemoveHomingObject(this);
        bullet.Die();
    }

    // Note: There could potentially be a flaw with this --- bullets must always die before they get destroyed for this to work
    private void OnDestroy()
    {
        combatManager.RemoveHomingObject(this);
    }

    private void UpdateRotation()
    {
        if (closestEnemyUnit == null)
        {
            // With no target, the bullet keeps flying straight while within 2.5 units of the
            // player and curves back only once it is beyond that distance.
            if (Vector3.Distance(transform.position, runManager.PlayerInstance.transform.position) >= MAX_HOMING_RANGE)
            {
                RotateTowardsTarget(runManager.PlayerInstance.transform);
            }
            return;
        }
        RotateTowardsTarget(closestEnemyUnit.transform);
    }

    private Quaternion GetTargetRotationForDirection(Vector3 direction)
    {
        // Atan2 gives the angle that points the right axis along the direction, for example (0, 1)
        // gives 90 degrees.
        float rotation_angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        return Quaternion.Euler(new Vector3(0f, 0f, rotation_angle));
    }

    private void RotateTowardsTarget(Transform target)
    {
        Quaternion target_rotation = GetTargetRotationForDirection(target.position - transform.position);

        // RotateTowards caps each frame's turn at RotationSpeed * deltaTime degrees and never
        // overshoots the target rotation.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, target_rotation, RotationSpeed * Time.deltaTime);
    }

    private EnemyUnit GetClosestEnemyUnit()
    {
        List<EnemyUnit> living_enemies = levelManager.LivingEnemyUnits;
        // The large starting distance lets the first eligible enemy replace it.
        float closest_distance = SENTINEL_INFINITY;
        EnemyUnit closest_enemy = null;
        for (int i = 0; i < living_enemies.Count; i++)
        {
            EnemyUnit current_enemy = living_enemies[i];
            float distance_to_current_enemy = Vector2.Distance((Vector2)transform.position, (Vector2)current_enemy.transform.position);

            // An enemy is skipped only if it is both more than 5 units from the player and more
            // than 1.5 units from the bullet, so enemies near the player or very near the bullet
            // stay eligible.
            if (Vector2.Distance((Vector2)runManager.PlayerInstance.transform.position, (Vector2)current_enemy.transform.position) > LOCK_ON_DISTANCE_FROM_PLAYER 
                && distance_to_current_enemy > LOCK_ON_HOMING_RANGE)
                {
                    continue;
                }
            
            if (distance_to_current_enemy < closest_distance)
            {
                closest_distance = distance_to_current_enemy;
                closest_enemy = current_enemy;
            }
        }
        // The result is null when no enemy qualifies, and UpdateRotation then falls back to the
        // player.
        return closest_enemy;
    }
}
