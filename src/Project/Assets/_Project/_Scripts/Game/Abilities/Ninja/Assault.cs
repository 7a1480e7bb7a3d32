/*
 * Dash ability. The player is hidden while a piercing projectile runs down the chosen lane. When
 * the projectile reaches max range, it jumps to the same distance on the opposite side and slides
 * linearly back to the player. FireProjectile picks up the base bullet, turns off directional
 * input and player collisions, and hides the player sprite. currentProjectile blocks new uses
 * until the return tween completes, and the tween's completion callback then kills the bullet and
 * undoes all of that. ProjectilePrefab picks one of four direction-specific prefabs from
 * MostRecentlyUsedDirection.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

using Vectrosity;

public class AssaultAbility : ProjectileAbility
{
    // Constants
    private const string NORTH_PROJECTILE_REFERENCE = "DashingNinjaNorth";
    private const string SOUTH_PROJECTILE_REFERENCE = "DashingNinjaSouth";
    private const string EAST_PROJECTILE_REFERENCE = "DashingNinjaEast";
    private const string WEST_PROJECTILE_REFERENCE = "DashingNinjaWest";

    /// <summary>
    /// A positive value replaces the default speed of 20. The default of -1, or 0, keeps 20, which
    /// also keeps travelTime's division off zero.
    /// </summary>
    public float ProjectileSpeedOverride = -1f;
    /// <summary>
    /// Set while a dash is in flight and cleared by the tween callback. CanUseAbility checks it.
    /// </summary>
    private Bullet currentProjectile;
    /// <summary>
    /// Looked up on the first dash and reused afterwards.
    /// </summary>
    private SpriteRenderer playerSpriteRenderer;

    public override GameObject ProjectilePrefab
    {
        get
        {
            // A direction outside the four cases leaves the name empty.
            string referenceName = "";
            switch (this.MostRecentlyUsedDirection)
            {
                case Direction.North: referenceName = NORTH_PROJECTILE_REFERENCE; break;
                case Direction.South: referenceName = SOUTH_PROJECTILE_REFERENCE; break;
                case Direction.East: referenceName = EAST_PROJECTILE_REFERENCE; break;
                case Direction.West: referenceName = WEST_PROJECTILE_REFERENCE; break;
            }
            return this.resourcesManager.GetAbilityPrefab(referenceName);
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Assault";
        }
    }

    public override string Description
    {
        get
        {
            return "Dash through a target lane and teleport to the one behind you dealing " + this.BaseDamage + " damage to all enemies you pass through" + " (Ultimate Abilities also grant a 5th Ability Slot)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.BaseDamage);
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
            return 30f;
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
            return 20;
        }
    }

    public override float ProjectileSpeed
    {
        get
        {
            if (this.ProjectileSpeedOverride > 0f)
            {
                return this.ProjectileSpeedOverride;
            }
            else
            {
                return 20f;
            }
        }
    }

    public override bool RotateToDirection
    {
        get
        {
            return false;
        }
    }

    public override bool CanUseAbility
    {
        get
        {
            // Blocks a second dash until the return tween finishes and clears currentProjectile.
            return base.CanUseAbility && this.currentProjectile == null;
        }
    }

    protected override FireProjectileExecution CreateExecution(Direction direction)
    {
        return base.CreateExecution(direction);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        var ret = base.FireProjectile(direction);
        if (ret == null)
        {
            return null;
        }
        // Range and offscreen destruction are off, so the bullet survives until OnMaxRangeReached
        // and the return tween. Die is called explicitly at the end.
        ret.FadeIn = false;
        ret.DestroyOnRangeReached = false;
        ret.DestroyWhenOffscreen = false;
        ret.OnMaxRangeReached.AddListener(OnMaxRangeReached);
        ret.EnableMaxPiercing();
        // Input, collision and sprite changes stay in effect for the whole dash. Only the tween's
        // completion callback undoes them.
        this.inputManager.DirectionalInputDisabled = true;
        this.runManager.PlayerInstance.IgnoreAllCollision = true;

        if (this.playerSpriteRenderer == null)
        {
            this.playerSpriteRenderer = this.playerUnit.GetComponent<SpriteRenderer>();
        }

        this.playerSpriteRenderer.enabled = false;

        this.currentProjectile = ret;
        return ret;
    }

    void OnMaxRangeReached(Attack attack)
    {
        var b = attack as Bullet;
        if (b == null)
        {
            return;
        }

        var travelDistance = LevelManager.GetLaneDistanceForDirection(b.TravelDirection);
        // Worked example: a lane distance of 10 at speed 20 gives a 0.5 second return.
        var travelTime = travelDistance / this.ProjectileSpeed;
        
        // Stops the bullet's own movement, so only the tween moves it from here on.
        b.StopMovement = true;
        // The direction is flipped before placing the bullet, so a dash north restarts
        // travelDistance south of the player.
        b.TravelDirection = InputManager.GetOppositeDirection(b.TravelDirection);
        b.transform.position = this.playerUnit.transform.position + (Vector3)(InputManager.DirectionVectors[b.TravelDirection] * travelDistance);
        // The target is read once here, so the tween ends where the player stood at this moment.
        var movementTween = attack.transform.DOMove(this.playerUnit.transform.position, travelTime, false);
        movementTween.SetEase(Ease.Linear);
        movementTween.onComplete += 
            () => 
        {
            // The only place where the dash state is restored, and it runs only when the tween
            // completes.
            b.Die();
            this.currentProjectile = null;
            this.inputManager.DirectionalInputDisabled = false;
            this.playerSpriteRenderer.enabled = true;
            this.runManager.PlayerInstance.IgnoreAllCollision = false;
        };
    }
}
