/*
 * Builds an easy enemy on top of Gulf by overriding its stats and burrow properties. Movement
 * speed is 1.25 while HasUnburrowed is false and 0.8 after that. The minimum burrow distance is
 * derived from the maximum.
 */
using UnityEngine;

public class Rat : Gulf
{
	private const float UNBURROWED_SPEED = 0.8f;

	public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Easy;

	/// <summary>
	/// Fills the three placeholders of the base text with 5.0, 3.0 and the literal 0.8, which
	/// equals UNBURROWED_SPEED.
	/// </summary>
	public override string LongDescription => string.Format(base.LongDescription, rawMaximumDistanceFromPlayerForBurrow.ToString("0.0"), distanceFromPlayerToExitBurrow.ToString("0.0"), 0.8f);

	public override int BaseCollisionDamage => 5;

	public override int MaxHealthPoints => 4;

	public override int BaseExperienceValue => 4;

	public override float BaseWeight => 0.5f;

	public override float BaseMovementSpeed
	{
		get
		{
			if (!HasUnburrowed)
			{
				return 1.25f;
			}
			return 0.8f;
		}
	}

	protected override bool shouldSwitchLanes => false;

	protected override float rawMaximumDistanceFromPlayerForBurrow => 5f;

	protected override float distanceFromPlayerToExitBurrow => 3f;

	/// <summary>
	/// Always one unit below the maximum, so 4 with the current maximum of 5.
	/// </summary>
	protected override float rawMinimumDistanceFromPlayerForBurrow => rawMaximumDistanceFromPlayerForBurrow - 1f;

	protected override float burrowDuration => 1.5f;

	protected override bool burrowOnDamageTaken => false;
}
