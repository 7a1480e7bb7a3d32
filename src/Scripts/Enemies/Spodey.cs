/*
 * An easy enemy that moves in short dashes. Update alternates between moving at 3.5 for
 * NextMovementDuration and standing still until nextMovementStartTime. StopMovement schedules the
 * next dash and clears the animator direction. StartMovement restores the remembered facing and
 * raises OnMovementStarted. During a dash, GetAdditionalMovementOffset drifts the enemy along
 * bobDirection from the previous random offset toward the next one.
 */
using UnityEngine;

public class Spodey : EnemyUnit
{
	private const float MOVING_MOVEMENT_SPEED = 3.5f;

	private float nextMovementStartTime;

	private float movementStartTime;

	private const float AVERAGE_MOVEMENT_DURATION = 0.7f;

	private const float MOVEMENT_DURATION_VARIANCe = 0.2f;

	private const float AVERAGE_TIME_BETWEEN_MOVEMENTS = 2f;

	private const float TIME_BETWEEN_MOVEMENTS_VARIANCE = 0.5f;

	private const float DIRECTIONAL_OFFSET = 0.15f;

	public UnitEvent OnMovementStarted = new UnitEvent();

	private bool isMoving = true;

	public float NextMovementDuration = 1f;

	/// <summary>
	/// Zero or a negative value falls back to the 2-second average.
	/// </summary>
	public float AverageTimeBetweenMovementsOverride = -1f;

	private float nextTargetOffset;

	private float previousTargetOffset;

	public Direction MovingFaceDirection = Direction.None;

	private Direction animationFaceDirection = Direction.None;

	public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Easy;

	public override string LongDescription => string.Format(base.LongDescription, 0.5f, 0.9f, 1.5f, 2.5f);

	public override float BaseMovementSpeed
	{
		get
		{
			if (!isMoving)
			{
				return 0f;
			}
			return 3.5f;
		}
	}

	/// <summary>
	/// Dropping the floor to zero while paused stops the base minimum speed from applying between
	/// dashes.
	/// </summary>
	protected override float absoluteMinimumSpeed
	{
		get
		{
			if (!isMoving)
			{
				return 0f;
			}
			return base.absoluteMinimumSpeed;
		}
	}

	public override int BaseCollisionDamage => 5;

	public override int MaxHealthPoints => 4;

	public override int BaseExperienceValue => 4;

	/// <summary>
	/// Always reports the dash speed, even while paused; a multiplier of 1 shows 350.
	/// </summary>
	public override int MovementSpeedDisplay => Mathf.RoundToInt(movementSpeedMultiplier * 100f * 3.5f);

	public override float BaseBobSpeed => 0f;

	public override float BaseWeight => 0.5f;

	protected override void Start()
	{
		base.Start();
		// Starts paused with a schedule. The second CalculateNextMovement returns early while the
		// scheduled start is still ahead.
		StopMovement();
		CalculateNextMovement();
		Animator.SetBool("InitialLookDirectionUp", currentFaceDirection == Direction.North);
	}

	protected override void Update()
	{
		base.Update();
		if (isMoving && Time.time - movementStartTime > NextMovementDuration)
		{
			StopMovement();
		}
		if (!isMoving && Time.time > nextMovementStartTime)
		{
			StartMovement();
		}
	}

	protected override Vector3 GetAdditionalMovementOffset()
	{
		if (!isMoving)
		{
			return base.GetAdditionalMovementOffset();
		}
		// Spreads the offset change over the dash at deltaTime/NextMovementDuration per frame. For
		// example, a change from -0.1 to 0.1 adds about 0.2 along bobDirection over one full dash.
		return bobDirection * (nextTargetOffset - previousTargetOffset) * Time.deltaTime / NextMovementDuration;
	}

	public override void SetFear(bool fear)
	{
		base.SetFear(fear);
		// Fear while paused sets the start time to now, so a following frame begins the dash.
		if (!isMoving && fear)
		{
			nextMovementStartTime = Time.time;
		}
		if (isMoving && !fear)
		{
			// Losing fear mid-dash pushes the start time back one full duration, so the next
			// Update stops the dash.
			movementStartTime -= NextMovementDuration;
		}
	}

	private void StartMovement()
	{
		isMoving = true;
		movementStartTime = Time.time;
		animationFaceDirection = MovingFaceDirection;
		SetFacingDirection(MovingFaceDirection);
		OnMovementStarted.Invoke(this);
	}

	private void StopMovement()
	{
		isMoving = false;
		CalculateNextMovement();
		animationFaceDirection = Direction.None;
		SetFacingDirection(Direction.None);
	}

	public override void SetFacingDirection(Direction direction)
	{
		// None leaves the stored facing untouched. This lets StopMovement clear only the animator
		// direction while StartMovement later restores MovingFaceDirection.
		if (direction != Direction.None)
		{
			currentFaceDirection = direction;
			MovingFaceDirection = direction;
		}
		if (Animator != null && !AnimationOverriden)
		{
			Animator.SetInteger(LOOK_DIRECTION_ANIMATION_REFERENCE, (int)animationFaceDirection);
		}
	}

	protected override void UpdateAnimator()
	{
		base.UpdateAnimator();
		if (Animator != null && !AnimationOverriden)
		{
			Animator.SetInteger(LOOK_DIRECTION_ANIMATION_REFERENCE, (int)animationFaceDirection);
		}
	}

	private void CalculateNextMovement()
	{
		// Skips rescheduling while a start is still pending, so repeated calls during a pause keep
		// the same plan.
		if (!(Time.time < nextMovementStartTime))
		{
			float averageTimeBetweenMovements = ((AverageTimeBetweenMovementsOverride > 0f) ? AverageTimeBetweenMovementsOverride : 2f);
			// With no override, the pause ends 1.5 to 2.5 seconds from now and the dash lasts 0.5
			// to 0.9 seconds.
			nextMovementStartTime = Time.time + averageTimeBetweenMovements + Random.Range(-0.5f, 0.5f);
			NextMovementDuration = 0.7f + Random.Range(-0.2f, 0.2f);
			// The old target becomes the starting point, so each dash's drift continues from where
			// the previous one ended.
			previousTargetOffset = nextTargetOffset;
			nextTargetOffset = Random.Range(-0.15f, 0.15f);
		}
	}
}
