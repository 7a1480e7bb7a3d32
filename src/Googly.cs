/*
 * A starter-level enemy that only sets its speed, collision damage, health and experience;
 * everything else is inherited unchanged.
 */
using UnityEngine;

public class Googly : EnemyUnit
{
    public override float BaseMovementSpeed => 1f;

    public override int BaseCollisionDamage => 5;

    public override int MaxHealthPoints => 7;

    public override int BaseExperienceValue => 3;

    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Starter;
}
