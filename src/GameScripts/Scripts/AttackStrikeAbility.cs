/*
 * Base class for strike abilities. When the attack buff reports a buffed attack, it fires a
 * stationary projectile from the subclass's prefab at a point ahead of the player in the attack's
 * direction. The projectile gets maximum piercing and a 0.5-second lifetime, and combatManager is
 * notified. The number of buffed attacks comes from the character sheet's StrikeCount, scaled by
 * StrikeCountMultiplier, and damage is attack damage times the scaling, rounded up. Subclasses set
 * the prefab, offsets and scaling, and override CreateProjectileExecution or FireProjectile to
 * change the execution or add hit listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class AttackStrikeAbility : AttackBuffAbility
{
    protected InputManager inputManager;

    public abstract GameObject ProjectilePrefab { get; }

    public override bool RequiresBasicAttackForTalentAndAbilityAttacks => false;

    public override int EffectiveNumberOfAttacksBuffed
    {
        get
        {
            if (runManager == null)
            {
                return BaseNumberOfAttacksBuffed;
            }
            else
            {
                // Mathf.RoundToInt rounds halves to even: 2 × 1.5 = 3, but 2 × 1.25 = 2.5 becomes
                // 2.
                return Mathf.RoundToInt(BaseNumberOfAttacksBuffed * runManager.CharacterSheet.StrikeCountMultiplier);
            }
        }
    }

    public override int BaseNumberOfAttacksBuffed
    {
        get
        {
            if (runManager == null)
            {
                // With no run there is no character sheet, so the count is a fixed 2.
                return 2;
            }

            if (gameFlowManager.ActiveGameState == GameState.InGame)
            {
                return runManager.CharacterSheet.StrikeCount;
            }
            else
            {
                // Outside InGame the count comes from the previously selected class in the save
                // data, such as for menu descriptions.
                return SaveManager.GetPreviouslySelectedClass().CharacterSheet.StrikeCount;
            }
        }
    }

    public virtual float Duration => .5f;

    public AttackStrikeAbility() :  base()
    {
        inputManager = Manager.Get<InputManager>();
    }
    protected override void OnBuffedAttackMade(Bullet attack)
    {
        base.OnBuffedAttackMade (attack);

        // The strike is fired in the same direction the buffed bullet travels.
        Bullet strike = FireProjectile(attack.TravelDirection);

        // If no projectile was created, piercing, lifetime and the strike notification are all
        // skipped.
        if (strike == null)
        {
            return;
        }

        strike.EnableMaxPiercing();
        strike.MaxDuration = Duration;

        combatManager.OnStrikeEnhancedBasicAttack.Invoke(this);
    }

    public virtual float BaseFireOffsetPosition => 2.75f;
    /// <summary>
    /// For example, offset 1.75 plus range 1 places the strike 2.75 along the direction vector.
    /// </summary>
    public virtual float ProjectileFireOffsetPosition => BaseFireOffsetPosition + playerUnit.Range;

    public virtual float DirectionalRotationOffset => 90;

    public virtual float AttackDamageScaling => 1f;

    public override int Damage => BaseDamage;

    public override int BaseDamage
    {
        get
        {
            if (runManager == null)
            {
                // With no run, the attack damage is taken as 5, so scaling 0.75 gives ceil(3.75) =
                // 4.
                return Mathf.CeilToInt(5 * AttackDamageScaling);
            }

            return Mathf.CeilToInt(runManager.CharacterSheet.AttackDamage * AttackDamageScaling);
        }
    }

    public Vector2 FirePosition(Direction direction)
    {
        // The player position plus the direction's vector scaled by the full fire offset.
        return (Vector2)playerUnit.transform.position + InputManager.DirectionVectors[direction] * ProjectileFireOffsetPosition;
    }

    protected virtual FireProjectileExecution CreateProjectileExecution(Direction direction)
    {
        // Speed 0 keeps the strike where it spawns, and it is rotated to face the direction plus
        // DirectionalRotationOffset.
        return new FireProjectileExecution()
        {
            ProjectileSpeed = 0,
            ProjectilePrefab = ProjectilePrefab,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = true,
            FirePosition = FirePosition(direction),
            Damage = Damage,
            Direction = direction
        };
    }

    protected virtual Bullet FireProjectile(Direction direction)
    {
        Bullet return_val = CreateProjectileExecution(direction).FireProjectile();

        return return_val;
    }
    
 
}
