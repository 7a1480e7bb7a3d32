/*
 * Base for Sacrifice talents that fire a helper from a dying helper. ProcTalent runs the shared
 * proc bookkeeping and then SpawnHelper. SpawnHelper builds a FireProjectileExecution from the
 * virtual movement and damage properties and fires it from the stored dying helper. It then
 * configures the resulting Helper. Subclasses name the helper prefab and the enemy whose movement
 * stats it copies, and can override the numbers or post-process the spawned helper.
 */
using System.Linq;
using UnityEngine;

public abstract class SpawnHelperOnHelperDeathTalent : HelperDeathTalent
{
    /// <summary>
    /// Subclasses must name an existing helper prefab and enemy prefab.
    /// </summary>
    public abstract string HelperToSpawnReference
    {
        get;
    }

    public abstract string EnemyBasisReference
    {
        get;
    }

    public virtual float ProjectileSpeed
    {
        get
        {
            // These defaults read enemyBasis, which is null when no prefab matches
            // EnemyBasisReference, and the read would then throw.
            return enemyBasis.BaseMovementSpeed;
        }
    }

    public virtual float ProjectileBobSpeed
    {
        get
        {
            return enemyBasis.BaseBobSpeed;
        }
    }

    public virtual float ProjectileBobOffset
    {
        get
        {
            return enemyBasis.BobOffset;
        }
    }

    public virtual float ProjectileRange
    {
        get
        {
            return 1000;
        }
    }

    public virtual int Damage
    {
        get
        {
            return 5;
        }
    }

    public virtual float DirectionalRotationOffset
    {
        get
        {
            return 0;
        }
    }

    public virtual float HelperSize
    {
        get
        {
            // The default size of 0.5 makes the spawned helper half scale.
            return .5f;
        }
    }

    protected virtual int BaseHits
    {
        get
        {
            return 0;
        }
    }

    public float HelperPositionOrthogonalOffset
    {
        get
        {
            // Each read returns a new random value between -0.25 and 0.25.
            return Random.Range(-.25f, .25f);
        }
    }

    private Helper helperToSpawn
    {
        get
        {
            return resourcesManager.GetHelperPrefab(HelperToSpawnReference);
        }
    }

    private EnemyUnit enemyBasis
    {
        get
        {
            // Returns the first enemy prefab whose ReferenceName matches, or null.
            return levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyBasisReference);
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // The spawn result is discarded here. A refused spawn still counts as a proc.
        SpawnHelper();
    }

    /// <summary>
    /// Returns null when the helper cap is reached or no bullet is fired, so overrides must check
    /// for null before configuring.
    /// </summary>
    protected virtual Helper SpawnHelper()
    {
        if (!combatManager.CanAddMoreHelpers())
            return null;
        // This is set by HelperDeathTalent just before ProcTalent. The new helper starts where the
        // dying one was and travels the same way.
        Helper helper_to_spawn_from = mostRecentlyProccingHelper;
        Direction facing_direction = helper_to_spawn_from.TravelDirection;
        FireProjectileExecution execution = new FireProjectileExecution()
        {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = helperToSpawn.gameObject,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = helper_to_spawn_from.transform.position,
            Damage = Damage,
            Direction = facing_direction
        };
        Bullet bullet = execution.FireProjectile();
        if (bullet == null)
            return null;
        Helper helper = bullet.GetComponent<Helper>();
        // BaseHits adds to the prefab's hits. IsAbility false and FromTalent true mark the helper
        // as talent-made.
        helper.BaseHits += BaseHits;
        helper.EnemyBasis = enemyBasis;
        helper.SetSizeOverride(HelperSize);
        helper.IsAbility = false;
        helper.FromTalent = true;
        return helper;
    }
}
