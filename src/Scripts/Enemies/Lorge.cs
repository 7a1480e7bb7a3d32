/*
 * An easy enemy made only of EnemyUnit overrides: speed 0.5, weight 1.5, 12 health, a 0.1 bob
 * speed, and a health bar raised by 0.5.
 */
using UnityEngine;

public class Lorge : EnemyUnit
{
	public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Easy;

	public override float BaseMovementSpeed => 0.5f;

	public override int BaseCollisionDamage => 5;

	public override int BaseExperienceValue => 4;

	public override int MaxHealthPoints => 12;

	public override float BaseBobSpeed => 0.1f;

	public override float BobOffset => 0.15f;

	public override float BaseWeight => 1.5f;

	public override Vector3 HealthBarOffset => new Vector3(0f, 0.5f, 0f);
}
