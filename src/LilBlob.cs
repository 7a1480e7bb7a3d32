/*
 * A light, fast starter enemy whose only custom logic is a health bar offset chosen from its
 * travel direction.
 */
using UnityEngine;

public class LilBlob : EnemyUnit
{
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Starter;

    public override float BaseMovementSpeed => 1.5f;

    public override int BaseCollisionDamage => 5;

    public override int BaseExperienceValue => 3;
    public override int MaxHealthPoints => 2;
    public override float BaseWeight => 0.5f;

    public override Vector3 HealthBarOffset
    {
        get
        {
            // Only West gets the 0.15 horizontal shift; East and every other direction share (0,
            // 0.15).
            if (this.CurrentTravelDirection == Direction.West)
                return new Vector3(0.15f, 0.15f, 0f);
            else if (this.CurrentTravelDirection == Direction.East)
                return new Vector3(0f, 0.15f, 0f);
            else
                return new Vector3(0f, 0.15f, 0f);
        }
    }
}
