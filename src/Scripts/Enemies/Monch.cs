/*
 * A fast, fragile easy enemy made only of EnemyUnit overrides: speed 2.5, 3 health and 5 collision
 * damage.
 */
using UnityEngine;

public class Monch : EnemyUnit
{
	public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Easy;

	public override float BaseMovementSpeed => 2.5f;

	public override int BaseCollisionDamage => 5;

	public override int MaxHealthPoints => 3;

	public override int BaseExperienceValue => 4;

	public override float BaseWeight => 0.5f;
}
