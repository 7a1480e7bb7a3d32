/*
 * An enemy that, when killed by anything other than itself, leaves one or two Skull bone piles.
 * Each Skull later turns back into a Skelebob. The resurrection count is passed into the skull and
 * back again, and each resurrection adds 0.25 to base speed. No skulls are left once the count
 * reaches five.
 */
using UnityEngine;

public class Skelebob : EnemyUnit
{
    /// <summary>
    /// Only values above zero are passed on as the skull's respawn time; the default -1 leaves the
    /// skull's own value.
    /// </summary>
    public float RessurectionTimeOverride = -1f;

    private const float SPEED_PER_RESSURECTION = 0.25f;
    public bool BonePileIsImmune;
    public int SkelebobRessurections;

    private const int ABSOLUTE_MAXIMUM_RESSURECTIONS = 5;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Medium;

    public override string LongDescription => string.Format(base.LongDescription, 8, 0.25f);
    /// <summary>
    /// For example, after two resurrections the speed is 0.75 + 0.25 × 2 = 1.25.
    /// </summary>
    public override float BaseMovementSpeed => 0.75f + (SPEED_PER_RESSURECTION * SkelebobRessurections);

    public override Vector3 HealthBarOffset => new Vector3(-0.25f, -0.15f, 0);
    public override int BaseCollisionDamage => 5;

    public override int BaseExperienceValue => 0;

    public override int MaxHealthPoints => 8;

    public override float BobOffset => 0.025f;

    private int skelebobsToSpawn
    {
        get
        {
            if (levelManager.HasBoneToPick)
                return 2;
            else
                return 1;
        }
    }

    public override void Die(bool self_inflicted)
    {
        // A self-inflicted death leaves no skull behind.
        if (!self_inflicted)
        {
            // With the cap of 5, a Skelebob that has already come back five times dies for good.
            if (this.SkelebobRessurections < ABSOLUTE_MAXIMUM_RESSURECTIONS)
            {
                for (int i = 0; i < this.skelebobsToSpawn; i++)
                {
                    var skull = (Skull)this.SpawnUnit(this.levelManager.SkullPrefab);
                    if (this.BonePileIsImmune)
                    {
                        skull.HitsToShieldOverride = 999999;
                        skull.RefreshStats();
                    }
                    skull.transform.position = this.transform.position;
                    // The skull with index i is pushed back along the travel direction by i steps
                    // of SPEEDY_ELITE_TRAIT_SPEED_RATIO, so the first skull sits on the body and
                    // the second sits one step behind.
                    skull.transform.position -= (Vector3)(InputManager.DirectionVectors[this.CurrentTravelDirection] * SPEEDY_ELITE_TRAIT_SPEED_RATIO * i);
                    // The skull adds one to this count when it spawns the next Skelebob.
                    skull.PreviousSkelebobRessurections = this.SkelebobRessurections;

                    if (RessurectionTimeOverride > 0)
                        skull.TimeForSpawnSkelebob = RessurectionTimeOverride;
                }
            }
        }

        base.Die(self_inflicted);
    }
}
