/*
 * Scatters caltrops in front of the player along the cast lane. Each use runs base.OnUsed and then
 * fires four more projectiles. FirePosition places each one with freshly drawn random forward and
 * sideways offsets. The caltrops have zero speed, are not rotated to face the direction, and are
 * capped at 50 objects. Damage is 4 and the cooldown is 15 seconds.
 */
using UnityEngine;

public class CaltropsAbility : PermanentProjectileAbility
{
    private const string CALTROP_PREFAB_REFERENCE = "Caltrops";
    private const int PROJECTILES_TO_ADD = 5;

    // Macros
    public override GameObject ProjectilePrefab
    {
        get
        {
            return this.resourcesManager.GetAbilityPrefab(CALTROP_PREFAB_REFERENCE);
        }
    }

    public override string ReferenceName
    {
        get
        {
            return CALTROP_PREFAB_REFERENCE;
        }
    }

    public override string Description
    {
        get
        {
            // The hardcoded English text reads the count, the current Damage and the cap, in that
            // order.
            return "Cover a lane with " + PROJECTILES_TO_ADD.ToString() + " Caltrops each dealing " + this.Damage.ToString() + " damage to any enemy that walks over them" + " (Maximum: " + this.MaximumObjectCount + " Caltrops)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        // Format arguments are count {0}, damage {1} and maximum {2}, matching the localized
        // string's placeholders.
        return string.Format(base.GetLocalizedDescription(), PROJECTILES_TO_ADD, this.Damage, this.MaximumObjectCount);
    }
    
    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            return 15f;
        }
    }

    public override bool HasMomentum
    {
        get
        {
            return true;
        }
    }

    public override int BaseDamage
    {
        get
        {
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

    public float CaltropPositionForwardOffset
    {
        get
        {
            // Every read draws a new value between 1 and 4 units along the lane, so each caltrop
            // lands at its own distance.
            return UnityEngine.Random.Range(1f, 4f);
        }
    }

    public float CaltropPositionOrthogonalOffset
    {
        get
        {
            // The sideways spread runs from -0.25 up to the inherited EXPANDING_CAST_PROBABILITY.
            // Each read draws a new value.
            return UnityEngine.Random.Range(-0.25f, EXPANDING_CAST_PROBABILITY);
        }
    }

    
    public override int MaximumObjectCount
    {
        get
        {
            return 50;
        }
    }

    public override bool RotateToDirection
    {
        get
        {
            return false;
        }
    }

    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);

        // ceil is PROJECTILES_TO_ADD - 1. With 5, the loop fires 4 times after base.OnUsed.
        for (int i = 0, ceil = PROJECTILES_TO_ADD - 1; i < ceil; i++)
        {
            // Fires in the stored MostRecentlyUsedDirection, not in the direction parameter.
            this.FireProjectile(this.MostRecentlyUsedDirection);
        }
    }

    public override UnityEngine.Vector2 FirePosition(Direction direction)
    {
        var playerPosition = (Vector2)this.playerUnit.transform.position;
        var forwardOffset = this.CaltropPositionForwardOffset * InputManager.DirectionVectors[direction];
        var orthogonalOffset = this.CaltropPositionOrthogonalOffset * InputManager.OrthogonalVectors[direction];
        // Worked example: player at (0,0), direction vector (1,0), orthogonal vector (0,1),
        // forward draw 2.5 and sideways draw 0.1 give (2.5, 0.1).
        var ret = playerPosition + forwardOffset + orthogonalOffset;
        return ret;
    }
}
