/*
 * A weak filler enemy defined only by overrides: it has one health point and a light weight, and
 * it is excluded from elite traits, lifesteal and challenge ranking.
 */
using UnityEngine;

// The heckin Fly bad boy.
public class Fly : EnemyUnit
{
    public override float BaseMovementSpeed => 0.9f;
    public override int BaseCollisionDamage => 5;
    public override int BaseExperienceValue => 1;
    public override int MaxHealthPoints => 1;
    public override bool CanBeElite => false;
    public override float BaseWeight => 0.5f;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.None;
    public override bool CanBeLifestolen => false;
    public override string ReferenceName => "Fly";
}
