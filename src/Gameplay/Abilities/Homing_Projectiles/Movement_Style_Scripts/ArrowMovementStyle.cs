/*
 * Moves a Bullet in a straight line along its travel direction each frame. For east and west shots
 * it adds a vertical arc: the bullet rises during the first third of its range, holds its height
 * through the middle third and drops during the last third, tilting to face its motion. A non-zero
 * constant rotation rate replaces that facing tilt with a steady spin.
 */
using UnityEngine;

[RequireComponent(typeof(Bullet))]
public class ArrowMovementStyle : AttackMovementStyle
{
    public float ConstantRotationRate = 0f;
    public Transform ConstantRotationTarget = null;
    public bool UpdateRotation = true;

    private Bullet bullet;
    private float heightAdjust;
    private const float RANGE_TO_HEIGHT_ADJUST_RATIO = 1.1f;
    private const float DISTANCE_BEFORE_ARCHER_PROJECTILES_CENTER_ON_FACING_DIRECTION = 4f;
    private const float ARCHER_RANGE_LEVEL_CUTOFF = 14f;

    protected override void Awake()
    {
        base.Awake();

        // The cast assumes that the Attack found by base.Awake is a Bullet, which the
        // RequireComponent attribute ensures is present.
        bullet = (Bullet)attack;

        if (ConstantRotationTarget == null)
        {
            ConstantRotationTarget = this.transform;
        }
    }

    void Update()
    {
        if (bullet.StopMovement) { return;}

        // A non-positive heightAdjust falls back to the ratio, giving 1.1 units per second of
        // vertical drift.
        if (heightAdjust <= 0)
        {
            heightAdjust = RANGE_TO_HEIGHT_ADJUST_RATIO;
        }

        Vector3 original_position = bullet.attackRigidbody.position;
        // Example with a range of 9: the bullet rises while RangeTravelled is below 3, stays level
        // from 3 to 6, and sinks from 6 onward.
        bool start_lerping_up = bullet.RangeTravelled >= bullet.Range / 3f;
        bool start_lerping_down = bullet.RangeTravelled >= 2f * bullet.Range / 3f;
        float movement_speed = bullet.MovementSpeed * Time.deltaTime;
        Vector3 new_position = bullet.attackRigidbody.position + (InputManager.DirectionVectors[bullet.TravelDirection] * movement_speed);
        // Only horizontal travel is counted toward range, and the vertical arc adds nothing to it.
        bullet.RangeTravelled += movement_speed;

        if(Mathf.Abs(ConstantRotationRate) > 0f)
        {
            ConstantRotationTarget.Rotate(Vector3.forward * ConstantRotationRate * Time.deltaTime);
        }

        if (bullet.TravelDirection == Direction.East || bullet.TravelDirection == Direction.West)
        {
            Vector3 height_adjust_direction = Vector3.zero;
            if (!start_lerping_up)
            {
                height_adjust_direction = Vector3.up;
            }
            else if (start_lerping_down)
            {
                height_adjust_direction = Vector3.down;
            }

            Vector3 height_adjust = heightAdjust * Time.deltaTime * height_adjust_direction;
            new_position += height_adjust;

            if(Mathf.Abs(ConstantRotationRate) == 0f && UpdateRotation)
            {
                // t maps ranges from 4 to 14 onto 0 to 1. A range of 9 gives t = 0.5 and a blend
                // of 0.425, a range of 14 gives 0.35, and ranges below 4 push 1 - t above 1, which
                // Lerp clamps to 0.5.
                float t = (bullet.Range - DISTANCE_BEFORE_ARCHER_PROJECTILES_CENTER_ON_FACING_DIRECTION) / (ARCHER_RANGE_LEVEL_CUTOFF - DISTANCE_BEFORE_ARCHER_PROJECTILES_CENTER_ON_FACING_DIRECTION);
                float blend = Mathf.Lerp(0.35f, 0.5f, 1f - t);
                ConstantRotationTarget.right = Vector3.Lerp(ConstantRotationTarget.right, new_position - original_position, blend);
            }
        }


        // Writing the rigidbody position directly places the bullet there with no physics forces
        // involved.
        bullet.attackRigidbody.position = new_position;
    }
}
