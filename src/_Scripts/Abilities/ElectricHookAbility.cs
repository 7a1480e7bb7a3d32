/*
 * Throws a hook that passes through every enemy in a lane and shocks each one, then pulls the hook
 * back toward the player. FireProjectile sets up the bullet and pairs it with a chain object
 * stretched from the fire point to the hook. chainsByAttachedHook keeps that pairing until the
 * return tween ends. At max range, OnHookReachedMaxRange swaps the outgoing hit handler for the
 * incoming one, stops the bullet and tweens it back over one second. Enemies reached on the way
 * back take the hook as a sticky target and are shocked again. Damage is half of the character
 * sheet's attack damage plus any bonus throwing-weapon ratio.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ElectricHookAbility : ProjectileAbility
{
    private const string HOOK_PREFAB_REFERENCE = "Hook";
    private const string CHAIN_PREFAB_REFERENCE = "Chain";
    private const float ATTACK_DAMAGE_SCALING = 0.5f;
    private const float ENEMY_HEALTH_RATIO_RATIO = 0.1f;

    public override string ReferenceName { get { return "Electric Hook"; } }
    public override string Description { get { return "Throw a Hook and reel in all enemies in a lane dealing " + Damage.ToString() + " " + StringUtility.FormatTextToCalculation(AttackDamageScaling.ToString() + "x Attack Damage", true, false) + " damage and apply " + StatusEffectsToDisplay()[0].Name; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage, AttackDamageScaling, StatusEffectsToDisplay()[0].Name);
    }
    public override int BaseCost { get { return 10; } }
    public override float BaseCooldown { get { return 12f; } }
    /// <summary>
    /// Rounds up the scaled attack damage. With no run it is 5 * 0.5 = 2.5, so 3. With attack
    /// damage 7 and no bonus ratio it is 3.5, so 4.
    /// </summary>
    public override int BaseDamage { get { if (runManager == null) { return Mathf.CeilToInt(5f * AttackDamageScaling); } return Mathf.CeilToInt((runManager.CharacterSheet.AttackDamage) * AttackDamageScaling); } }
    public override float ProjectileRange { get { return 6f; } }
    /// <summary>
    /// Base speed 9 is multiplied by the sheet's throwing-weapon speed ratio; a ratio of 1.2 gives
    /// 10.8.
    /// </summary>
    public override float ProjectileSpeed { get { return 9 * runManager.CharacterSheet.ThrowingWeaponSpeedRatio; } }

    public override GameObject ProjectilePrefab { get { return resourcesManager.GetAbilityPrefab(HOOK_PREFAB_REFERENCE); } }
    public GameObject ChainPrefab { get { return resourcesManager.GetAbilityPrefab(CHAIN_PREFAB_REFERENCE); } }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> ret = new List<GameplayElement>();
        ret.Add(new ThrowingWeaponGameplayElement());
        return ret;
    }

    /// <summary>
    /// Keyed by hook. AddChain adds the entry and the return tween's completion callback removes
    /// it. That callback indexes the entry directly, so it must still be present when the tween
    /// ends.
    /// </summary>
    Dictionary<Attack, GameObject> chainsByAttachedHook = new Dictionary<Attack, GameObject>();

    /// <summary>
    /// Scaling from the Attack stat. For example, a bonus ratio of 0.25 gives 0.75.
    /// </summary>
    public virtual float AttackDamageScaling { get { if (runManager == null) { return ATTACK_DAMAGE_SCALING; } return ATTACK_DAMAGE_SCALING + runManager.CharacterSheet.BonusThrowingWeaponAttackDamageRatio; } } //From Attack Stat

    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);
        // Runs after the base use has fired the hook, and registers this ability's runtime type
        // name as a throwing weapon.
        combatManager.AddUniqueThrowingWeaponReference(this.GetType().ToString());
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> ret = new List<StatusEffect>();
        ret.Add(new ShockedStatusEffect());
        return ret;
    }

    protected override FireProjectileExecution CreateExecution(Direction direction)
    {
        FireProjectileExecution exe = base.CreateExecution(direction);
        // Replaces the rotation offset copied from the DirectionalRotationOffset property, which
        // the base leaves at 0.
        exe.DirectionalRotationOffset = -90f;
        return exe;
    }

    public override Vector2 FirePosition(Direction direction) //Spawns on the Player
    {
        // Uses the player's x with a fixed y of 0.5, so the player's height has no effect on where
        // the hook or the chain anchor sits.
        return new Vector2(playerUnit.transform.position.x, 0.5f);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet hook = base.FireProjectile(direction);
        if (hook == null) { return null; }

        // Piercing plus CanHitSameTargetMultipleTimes let an enemy hit on the way out be hit again
        // on the way back.
        hook.EnableMaxPiercing();
        hook.OnUnitDamaged.AddListener(OnUnitHitByHookOut);
        // Keeping the bullet alive at max range is what lets OnMaxRangeReached pull it back
        // instead of the bullet ending there.
        hook.DestroyOnRangeReached = false;
        hook.CanHitSameTargetMultipleTimes = true;
        hook.KnockbackDisabled = true;
        hook.OnMaxRangeReached.AddListener(OnHookReachedMaxRange);
        hook.OverrideColliderSize(0.01f, false);
        hook.DeathTime = 0;

        // The chain must be registered here, because the return tween later looks it up by this
        // hook.
        AddChain(hook);
        return hook;
    }

    /// <summary>
    /// Makes the chain drawn between the fixed fire position and the hook. The chain's end sits
    /// 0.45 units behind the hook along its travel direction.
    /// </summary>
    private void AddChain(Bullet hook)
    {
        //Create Chain for rendering from Player to Hook, ignore projectile
        Vector3 RelativePosition = InputManager.DirectionVectors[hook.TravelDirection] * -0.45f;
        GameObject chain = Object.Instantiate(ChainPrefab);
        LineRendererUtility lru = chain.GetComponent<LineRendererUtility>();
        lru.TargetAttack = hook;
        lru.TargetOffset = RelativePosition;
        lru.AnchorPosition = FirePosition(hook.TravelDirection);
        chainsByAttachedHook.Add(hook, chain);
    }

    private void OnUnitHitByHookOut(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit != null)
        {
            enemyUnit.TryAddStatusEffect(new ShockedStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }

    private void OnHookReachedMaxRange(Attack attack)
    {
        // From here on, hits run the pull-in handler instead of the outgoing shock handler.
        attack.OnUnitDamaged.RemoveListener(OnUnitHitByHookOut);
        attack.OnUnitDamaged.AddListener(OnHitByHookIn);

        Bullet bullet = (Bullet)attack;

        // Stops the bullet's own movement so the tween below is the only thing moving it, and
        // turns damage off for the return trip.
        bullet.StopMovement = true;
        bullet.DisableDamage = true;
        bullet.RestartCollider();

        // Sets where the hook stops, measured from the fire position. Example: North,
        // BonusCharacterSize 1 and bonus health ratio 2 give 2.5 + 1 * 0.2 + 2 * 0.1 = 2.9 units.
        float distanceToTarget = 2.5f;
        distanceToTarget += runManager.CharacterSheet.BonusCharacterSize * directionSizeRatios[bullet.TravelDirection];
        distanceToTarget += levelManager.CurrentEnemyBonusHealthRatio * 0.1f;
        
        // After the one-second pull, the chain is destroyed and unregistered before the hook dies,
        // so no chain is left pointing at a dead attack.
        attack.transform.DOMove(FirePosition(bullet.TravelDirection) + (distanceToTarget * InputManager.DirectionVectors[bullet.TravelDirection]), 1f).onComplete = () =>
        {
            Object.Destroy(chainsByAttachedHook[attack]);
            chainsByAttachedHook.Remove(attack);
            attack.Die();
        };
    }

    private void OnHitByHookIn(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit == null) { return; }
        // Ties the enemy to the returning hook, so enemies caught on the way back are reeled in
        // with it.
        enemyUnit.SetStickyTargetAttack(attack);
        enemyUnit.TryAddStatusEffect(new ShockedStatusEffect());
    }

    /// <summary>
    /// Per-direction weight for the character-size bonus to the stop distance. South adds nothing
    /// and North adds the most.
    /// </summary>
    Dictionary<Direction, float> directionSizeRatios = new Dictionary<Direction, float>()
    {
        { Direction.North, 0.2f },
        { Direction.South, 0f },
        { Direction.East, 0.1f },
        { Direction.West, 0.1f },
    };
}
