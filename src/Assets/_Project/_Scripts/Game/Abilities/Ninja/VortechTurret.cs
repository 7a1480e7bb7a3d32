/*
 * Places up to four stationary turrets beside the player's lane that, per the description, fire a
 * homing missile every three seconds. FirePosition picks a random spot ahead of the player and off
 * to one random side. FireProjectile then sets each turret's layer, piercing, repeat hits and
 * knockback, and, where present, its AttackEventResponder delay. Damage and cost are zero, with a
 * 30 second cooldown and one charge.
 */
using System.Collections.Generic;
using UnityEngine;

public class VortechTurretAbility : PermanentProjectileAbility
{
    #region Constants

    // Constants
    private const int GOLD_MINE_BONUS_HITS = 1;
    private const string VORTECH_TURRET_PREFAB_REFERENCE = "VortechTurret";
    /// <summary>
    /// Distance ahead of the player along the lane, drawn between 1 and 2 units.
    /// </summary>
    public const float MIN_PROJECTILE_FIRE_POSITION_OFFSET = 1f;
    public const float MAX_PROJECTILE_FIRE_POSITION_OFFSET = 2f;
    /// <summary>
    /// Size of the sideways offset, drawn between 0.15 and 0.3 units. FirePosition picks its sign
    /// separately.
    /// </summary>
    public const float MIN_PROJECTILE_ORTHOGONAL_POSITION_OFFSET = 0.15f;
    public const float MAX_PROJECTILE_ORTHOGONAL_POSITION_OFFSET = 0.3f;
    private const float KNOCKBACK = 0.5f;
    /// <summary>
    /// Used both in the description text and as the responder's BaseDelay, so the stated interval
    /// matches the one applied.
    /// </summary>
    private const float TIME_BETWEEN_MISSILES = 3f;

    #endregion

    #region Properties

    // Properties
    public override GameObject ProjectilePrefab
    {
        get
        {
            return this.resourcesManager.GetAbilityPrefab(VORTECH_TURRET_PREFAB_REFERENCE);
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Vortech Turret";
        }
    }

    public override string Description
    {
        get
        {
            return "Place a Vortech Turret that fires a " + this.GameplayElementsToDisplay()[0].Name + " every " + TIME_BETWEEN_MISSILES.ToString() + " seconds" + " (Maximum " + this.MaximumObjectCount.ToString() + " Turrets)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, TIME_BETWEEN_MISSILES, this.MaximumObjectCount);
    }

    public override float BaseCooldown
    {
        get
        {
            return 30f;
        }
    }

    public override int BaseDamage
    {
        get
        {
            return 0;
        }
    }

    public override int BaseMaxCharges
    {
        get
        {
            return 1;
        }
    }

    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    public override int MaximumObjectCount
    {
        get
        {
            // No more than 4 turrets at once.
            return 4;
        }
    }

    public override float ProjectileSpeed
    {
        get
        {
            return 0f;
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        var ret = new List<GameplayElement>();
        ret.Add(new HomingMissileGameplayElement());
        return ret;
    }

    public override bool RotateToDirection
    {
        get
        {
            return false;
        }
    }

    #endregion

    #region Methods

    public override Vector2 FirePosition(Direction direction)
    {
        var forwardOffset = UnityEngine.Random.Range(MIN_PROJECTILE_FIRE_POSITION_OFFSET, MAX_PROJECTILE_FIRE_POSITION_OFFSET);
        // A coin flip picks the sign, so a turret always sits 0.15 to 0.3 units to one side of the
        // lane line, never on it.
        var orthogonalOffset = UnityEngine.Random.Range(MIN_PROJECTILE_ORTHOGONAL_POSITION_OFFSET, MAX_PROJECTILE_ORTHOGONAL_POSITION_OFFSET) * (UnityEngine.Random.value < 0.5f ? -1f : 1f);
        var playerPosition = (Vector2)this.playerUnit.transform.position;
        // Worked example: direction vector (0,1), orthogonal vector (1,0), forward 1.5 and
        // sideways -0.2 give the player position plus (-0.2, 1.5).
        var ret = playerPosition + (InputManager.DirectionVectors[direction] * forwardOffset) + (InputManager.OrthogonalVectors[direction] * orthogonalOffset);
        return ret;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        var ret = base.FireProjectile(direction);
        if (ret == null)
        {
            return null;
        }
        // Puts the turret on the "BridgeLevel" layer in place of its default layer.
        ret.OverridenLayerName = "BridgeLevel";
        // Sets piercing to GOLD_MINE_BONUS_HITS (1) and allows repeat hits on the same target.
        ret.SetPiercing(GOLD_MINE_BONUS_HITS);
        ret.CanHitSameTargetMultipleTimes = true;
        ret.KnockbackOverride = KNOCKBACK;
        AttackEventResponder attackEventResponder = ret.GetComponent<AttackEventResponder>();

        // Only prefabs that carry an AttackEventResponder get the 3 second delay set here.
        if(attackEventResponder != null)
        {
            attackEventResponder.BaseDelay = TIME_BETWEEN_MISSILES;
        }

        return ret;
    }

    #endregion
}
