/*
 * Rare enemy-kill talent. Each kill is filtered through EnemyMeetsRequirements, so only EnemyUnits
 * carrying a Decay status pass. A passing kill may proc at ProcChance, and the proc fires a Fly
 * helper from the dead enemy's position as a projectile. Speed and bob values are copied from the
 * enemy prefab named by EnemyBasisReference. The helper prefab is looked up by
 * HelperToSpawnReference, and both lookups run on every spawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ContagionTalent : OnEnemyKilledTalent
{
    public override string ReferenceName
    {
        get
        {
            return "Contagion";
        }
    }

    public override string Description
    {
        get
        {
            // ProcChance 0.2 renders as 20 in the text.
            return "Enemies that die with " + StatusEffectsToDisplay()[0].Name + " have a " + (ProcChance * 100).ToString()
                + "% chance to spawn a Fly";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override float ProcChance
    {
        get
        {
            return 0.2f;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // The format arguments are the Decay effect's name and the percentage, in that order.
        string output = string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, 100f * ProcChance);
        return output;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new DecayStatusEffect());
        return effects;
    }

    protected override bool EnemyMeetsRequirements(Unit enemy)
    {
        // Units that are not EnemyUnits never qualify.
        EnemyUnit enemy_unit = enemy as EnemyUnit;
        if (enemy_unit == null)
            return false;
        // The Decay check runs before the base requirements, so an enemy without Decay is rejected
        // without reaching them.
        if (enemy_unit.GetStatusEffect<DecayStatusEffect>() == null)
            return false;
        return base.EnemyMeetsRequirements(enemy);
    }

    public override void ProcTalent()
    {
        // The base proc runs first, then the spawn. A spawn refused by the helper cap still counts
        // as a proc.
        base.ProcTalent();
        SpawnHelper();
    }

    public virtual float ProjectileSpeed
    {
        get
        {
            // These three values read enemyBasis, which is null when no enemy prefab has the
            // reference name. A matching prefab must exist, or the read throws.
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
            return resourcesManager.GetHelperPrefab(HelperToSpawnReference);
        }
    }

    private EnemyUnit enemyBasis
    {
        get
        {
            // This is a linear search by ReferenceName on every access, and it returns the first
            // match.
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
    /// Returns the spawned Helper, or null when the helper cap is reached or firing produced no
    /// bullet.
    /// </summary>
    protected virtual Helper SpawnHelper()
    {
        if (!combatManager.CanAddMoreHelpers())
            return null;
        // The helper faces opposite to the direction the killed enemy was travelling.
        Direction facing_direction = InputManager.GetOppositeDirection(mostRecentEnemyKilled.CurrentTravelDirection);
        FireProjectileExecution execution = new FireProjectileExecution()
        {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = helperToSpawn.gameObject,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = mostRecentEnemyKilled.transform.position,
            Damage = Damage,
            Direction = facing_direction
        };
        Bullet bullet = execution.FireProjectile();
        if (bullet == null)
            return null;
        // The bullet fired from the helper prefab is expected to carry a Helper component.
        Helper helper = bullet.GetComponent<Helper>();
        // BaseHits is added to the prefab's own hit count rather than replacing it. IsAbility
        // false and FromTalent true mark the helper as talent-made.
        helper.BaseHits += BaseHits;
        helper.EnemyBasis = enemyBasis;
        helper.SetSizeOverride(HelperSize);
        helper.IsAbility = false;
        helper.FromTalent = true;
        return helper;
    }
}
