/*
 * Rare Sacrifice talent that, when a dying helper procs it at 8% base chance, fires a full-size
 * Fly helper from that helper's position. Its spawn logic is written out here rather than
 * inherited from SpawnHelperOnHelperDeathTalent. Two things differ: the default size is 1 rather
 * than 0.5, and dying helpers whose object name contains "Fly" spawn nothing.
 */
using System.Linq;
using UnityEngine;

public class MessySacrificeTalent : HelperDeathTalent
{
    public override string ReferenceName
    {
        get
        {
            return "Messy Sacrifice";
        }
    }

    public override string Description
    {
        get
        {
            // Rounding avoids float noise in the text, e.g. 0.08 + 0.02 gives 10.
            return "Helpers have a " + Mathf.RoundToInt(ProcChance*100).ToString() + "% chance to spawn a Fly when dying";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override float BaseProcChance
    {
        get
        {
            return.08f;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string output = string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100));
        return output;
    }

    public override void ProcTalent()
    {
        // The early return skips base.ProcTalent, so no spawn occurs and the cooldown timer is not
        // restarted.
        if (mostRecentlyProccingHelper.name.Contains("Fly"))
            return;
        base.ProcTalent();
        SpawnHelper();
    }

    public virtual float ProjectileSpeed
    {
        get
        {
            // A matching "Fly" prefab must exist in AllEnemyPrefabs, or these reads throw on null.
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
            return 1;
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
            // The prefab is looked up by reference on every spawn.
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

    public virtual string HelperToSpawnReference
    {
        get
        {
            return "FlyHelper";
        }
    }

    public virtual string EnemyBasisReference
    {
        get
        {
            return "Fly";
        }
    }

    /// <summary>
    /// Returns the new Helper, or null when the helper cap is reached or no bullet was produced.
    /// </summary>
    protected virtual Helper SpawnHelper()
    {
        if (!combatManager.CanAddMoreHelpers())
            return null;
        // The new Fly keeps the dying helper's travel direction rather than reversing it.
        Direction facing_direction = mostRecentlyProccingHelper.TravelDirection;
        FireProjectileExecution execution = new FireProjectileExecution()
        {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = helperToSpawn.gameObject,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = mostRecentlyProccingHelper.transform.position,
            Damage = Damage,
            Direction = facing_direction
        };
        Bullet bullet = execution.FireProjectile();
        if (bullet == null)
            return null;
        // The fired bullet is expected to carry a Helper component.
        Helper helper = bullet.GetComponent<Helper>();
        // BaseHits adds to the prefab's hits. IsAbility false and FromTalent true mark it as
        // talent-made.
        helper.BaseHits += BaseHits;
        helper.EnemyBasis = enemyBasis;
        helper.SetSizeOverride(HelperSize);
        helper.IsAbility = false;
        helper.FromTalent = true;
        return helper;
    }
}
