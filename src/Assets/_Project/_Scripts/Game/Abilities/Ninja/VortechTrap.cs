/*
 * Places stationary traps near the player. When a trap damages a unit, it bursts into a small nova
 * that applies a status effect to the enemies it reaches. FireProjectile wraps the base version to
 * subscribe OnUnitHit and record each trap in mineInstances. OnUnitHit calls CreateExplosion at
 * the trap's position, which adds a Nova to a particle-system object from the resources manager
 * and fires it with BaseDamage. Nova hits give Shrink in Standard mode and Shred otherwise, the
 * same choice GetStatusEffectsToDisplay makes. Traps are capped at 15, with three charges and a 6
 * second cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Vectrosity;

public class VortechTrapAbility : PermanentProjectileAbility
{
    #region Constants

    // Constants
    private const float EXPLOSION_RADIUS = 1f;
    /// <summary>
    /// Time the nova takes to grow to EXPLOSION_RADIUS. Both values are passed to Nova.Fire.
    /// </summary>
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;
    private const string TRAP_PREFAB_REFERENCE = "VortechTrap";
    private const string EXPLOSION_PREFAB_REFERENCE = "VortechTrapNovaParticles";

    #endregion

    #region Properties

    // Properties
    public override string ReferenceName
    {
        get
        {
            return "Vortech Trap";
        }
    }

    public override string Description
    {
        get
        {
            // Reads element 0 of StatusEffectsToDisplay, so the effect named follows the game
            // mode.
            return "Place a Vortech Trap that applies " + this.StatusEffectsToDisplay()[0].Name + " to all nearby enemies on impact" + " (Maximum " + this.MaximumObjectCount.ToString() + " Traps)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        // Arguments are effect name {0}, damage {1} and maximum {2}.
        return string.Format(base.GetLocalizedDescription(), this.StatusEffectsToDisplay()[0].Name, this.Damage, this.MaximumObjectCount);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> ret = new List<GameplayElement>();
        ret.Add(new TrapsGameplayElement());
        return ret;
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
            return 6f;
        }
    }

    public override int BaseMaxCharges
    {
        get
        {
            return 3;
        }
    }

    public override float ProjectileSpeed
    {
        get
        {
            return 0f;
        }
    }

    public override int BaseDamage
    {
        get
        {
            // With no run manager the damage is 0. Otherwise it equals the sheet's
            // BonusTrapDamage, so all nova damage comes from that bonus.
            if (this.runManager == null)
            {
                return 0;
            }
            else
            {
                return this.runManager.CharacterSheet.BonusTrapDamage;
            }
        }
    }

    public override int MaximumObjectCount
    {
        get
        {
            return 15;
        }
    }

    public float MinePositionForwardOffset
    {
        get
        {
            // Each read draws a new distance of 1 to 2.5 units along the lane.
            return UnityEngine.Random.Range(1f, 2.5f);
        }
    }

    public float MinePositionOrthogonalOffset
    {
        get
        {
            // The sideways spread runs from -0.25 up to the inherited EXPANDING_CAST_PROBABILITY,
            // drawn fresh on every read.
            return UnityEngine.Random.Range(-0.25f, EXPANDING_CAST_PROBABILITY);
        }
    }

    public override GameObject ProjectilePrefab
    {
        get
        {
            return this.resourcesManager.GetAbilityPrefab(TRAP_PREFAB_REFERENCE);
        }
    }

    /// <summary>
    /// Each call fetches a particle-system object, and CreateExplosion adds a Nova component to it.
    /// </summary>
    public GameObject GetNovaInstance()
    {
        return this.resourcesManager.GetParticleSystem(EXPLOSION_PREFAB_REFERENCE).gameObject;
    }

    public override bool RotateToDirection
    {
        get
        {
            return false;
        }
    }

    #endregion

    #region Fields

    // Fields
    public List<Bullet> mineInstances = new List<Bullet>();

    #endregion

    #region Methods

    public override List<string> GetTagsToAdd()
    {
        var ret = new List<string>();
        // Supplies the "Trap" tag.
        ret.Add("Trap");
        return ret;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // A missing run manager is treated like Standard mode, so documentation views show Shrink.
        if (this.runManager == null || this.runManager.GameMode == GameMode.Standard)
        {
            var ret = new List<StatusEffect>();
            ret.Add(new ShrinkStatusEffect());
            return ret;
        }
        else
        {
            var ret = new List<StatusEffect>();
            ret.Add(new ShredStatusEffect());
            return ret;
        }
    }

    public override Vector2 FirePosition(Direction direction)
    {
        var playerPosition = (Vector2)this.playerUnit.transform.position;
        var forwardOffset = this.MinePositionForwardOffset * InputManager.DirectionVectors[direction];
        var orthogonalOffset = this.MinePositionOrthogonalOffset * InputManager.OrthogonalVectors[direction];
        var ret = playerPosition + forwardOffset + orthogonalOffset;
        return ret;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        var ret = base.FireProjectile(direction);
        // If the base returns no bullet, nothing is subscribed or recorded.
        if (ret == null)
        {
            return null;
        }
        // Ties this trap's damage event to an explosion at the trap.
        ret.OnUnitDamaged.AddListener(OnUnitHit);
        this.mineInstances.Add(ret);
        return ret;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        // The explosion is centred on the trap, not on the unit it hit.
        var position = attack.transform.position;
        CreateExplosion(position);
    }

    void CreateExplosion(Vector3 position)
    {
        // Two limits are checked in order: the static per-frame attack limit, then the combat
        // manager's nova limit. If either fails, this explosion is dropped with no retry.
        if(!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }

        if (!this.combatManager.CanAddMoreNovas())
        {
            return;
        }

        Nova novaInstance = GetNovaInstance().AddComponent<Nova>();
        // A nova of radius 1 that grows over 0.5 seconds and deals BaseDamage.
        novaInstance.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, BaseDamage, 1);
        novaInstance.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        // Knockback is turned off, so the nova only applies damage and the status effect.
        novaInstance.KnockbackDisabled = true;
    }

    void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        var enemy = unit as EnemyUnit;
        if (enemy != null)
        {
            // This one is NOT an ability so do not pass true!
            if (this.runManager.GameMode == GameMode.Standard)
            {
                // Uses the same mode check as GetStatusEffectsToDisplay, but reads runManager with
                // no null check, so it expects a live run.
                enemy.TryAddStatusEffect(new ShrinkStatusEffect());
            }
            else
            {
                enemy.TryAddStatusEffect(new ShredStatusEffect());
            }
        }
        else
        {
            // A non-enemy unit only logs an error and gets no effect.
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }

    #endregion
}
