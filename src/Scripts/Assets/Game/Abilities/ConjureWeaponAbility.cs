/*
 * Spawns spinning staff projectiles beside the player that stay in place, pierce without limit and
 * keep hitting for DURATION seconds. Their attack timing is derived from the player's attack
 * speed. The attack-speed ratio and the spin rate both grow with Ability Power. Each staff is
 * tracked in conjuredWeapons, and when the night completes all remaining staffs are killed and the
 * list is emptied. MaximumObjectCount is passed up to the permanent-projectile base type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ConjureWeaponAbility : PermanentProjectileAbility
{
    //////////////////////////////////////////////////////////////////////////////////////////////////////
    ////////////////////////////////////////////CONSTS/////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////

    private const string CONJURED_WEAPON_PREFAB_REFERENCE = "ConjuredWeapon";

    /// <summary>
    /// Forward distance bounds from the player for a spawned staff. FirePosition picks a random
    /// value between them.
    /// </summary>
    public const float MIN_PROJECTILE_FIRE_POSITION_OFFSET = 1f;
    public const float MAX_PROJECTILE_FIRE_POSITION_OFFSET = 1.5f;
    public const float MIN_PROJECTILE_ORTHOGONAL_POSITION_OFFSET = 0f;
    /// <summary>
    /// With both sideways bounds at 0, the sideways term in FirePosition adds nothing.
    /// </summary>
    public const float MAX_PROJECTILE_ORTHOGONAL_POSITION_OFFSET = 0f;
    private const float DURATION = 10;

    private const float BASE_ATTACK_SPEED_RATIO = 0.5f;
    private const float ABILITY_POWER_ATTACK_SPEED_RATIO = 0.1f;

    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(CONJURED_WEAPON_PREFAB_REFERENCE);
    public override string ReferenceName => "Conjure Weapon";
    public override string Description => "Create an Enchanted Staff that Attacks with " + Mathf.RoundToInt(100 * attackSpeedRatio).ToString() + "% " + StringUtility.FormatTextToCalculation(50.ToString() + "% + " + DURATION + "% Ability Power") + " of your Attack Speed for " + DURATION + " seconds (Maximum " + MaximumObjectCount.ToString() + " weapons)";

    protected override string GetLocalizedDescription()
    {
        return string.Format(
            base.GetLocalizedDescription(),
            Mathf.RoundToInt(100 * attackSpeedRatio),
            50f,
            DURATION,
            DURATION,
            MaximumObjectCount
        );
    }

    public override float BaseCooldown => 30;
    public override int BaseDamage => 0;
    public override int BaseCost => 10;
    public override int MaximumObjectCount => 4;
    public override float ProjectileSpeed => 0;
    public override bool RotateToDirection => false;

    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////

    private float attackSpeedRatio
    {
        get
        {
            // The ratio starts at 0.5 and gains 0.1 for each whole point of Ability Power
            // multiplier above 1. For example, a multiplier of 2 gives 0.5 + 0.1 * 1 = 0.6.
            float attackSpeedRatio = BASE_ATTACK_SPEED_RATIO;
            if (runManager != null)
            {
                attackSpeedRatio += ABILITY_POWER_ATTACK_SPEED_RATIO * (runManager.CharacterSheet.AbilityPowerMultiplier - 1);
            }
            return attackSpeedRatio;
        }
    }

    private float timeBetweenAttacks
    {
        get
        {
            // Dividing by the ratio lengthens the interval between attacks, and the result is
            // floored at the character's absolute minimum. Example: 1 s between attacks and a
            // ratio of 0.5 give 2 s.
            return Mathf.Max(runManager.CharacterSheet.AbsoluteMinimumTimeBetweenAttacks, runManager.CharacterSheet.TimeBetweenAttacks / attackSpeedRatio);
        }
    }

    /// <summary>
    /// The night-complete listener is added here each time the ability is initialised for a
    /// mission.
    /// </summary>
    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // The loop walks backwards and skips null entries, so staffs that were already destroyed
        // are passed over. The list is cleared at the end either way.
        for (int i = conjuredWeapons.Count - 1; i >= 0; i--) {
            Attack staff = conjuredWeapons[i];
            if (staff == null) { continue; }
            staff.Die();
        }
        conjuredWeapons.Clear();
    }

    public override Vector2 FirePosition(Direction direction)
    {
        float firePositionOffset = Random.Range(MIN_PROJECTILE_FIRE_POSITION_OFFSET, MAX_PROJECTILE_FIRE_POSITION_OFFSET);
        float orthogonalPositionOffset = Random.Range(MIN_PROJECTILE_ORTHOGONAL_POSITION_OFFSET, MAX_PROJECTILE_ORTHOGONAL_POSITION_OFFSET);
        // The coin flip chooses which side the sideways offset goes to.
        float orthogonalDirection = (Random.value < 0.5f) ? -1 : 1;
        return (Vector2)playerUnit.transform.position + InputManager.DirectionVectors[direction] * firePositionOffset + InputManager.OrthogonalVectors[direction] * orthogonalPositionOffset * orthogonalDirection;
    }

    /// <summary>
    /// Returns null with nothing tracked when the base class fires nothing.
    /// </summary>
    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null) { return null; }

        // The staff is put on the BridgeLevel layer through OverridenLayerName. It pierces without
        // limit and never knocks back.
        bullet.OverridenLayerName = "BridgeLevel";
        bullet.EnableMaxPiercing();
        bullet.KnockbackDisabled = true;
        
        // Repeated hits on the same target are what let a single stationary staff keep attacking
        // an enemy that stays next to it.
        bullet.CanHitSameTargetMultipleTimes = true;
        

        bullet.MaxDuration = DURATION;

        // Lerp clamps its factor to 0 to 1. A multiplier of 1 gives t = 0.1 and a rate of -250.
        // Multipliers of 10 or more give -700.
        float rotationRate = Mathf.Lerp(-200, -700, runManager.CharacterSheet.AbilityPowerMultiplier / DURATION);

        bullet.ConstantRotationRate = rotationRate;

        // The staff is tracked here so that OnNightComplete can kill it.
        conjuredWeapons.Add(bullet);

        // The attack delay is set only when the prefab has an AttackEventResponder. The value is
        // computed once, at spawn time.
        AttackEventResponder attackEventResponder = bullet.GetComponent<AttackEventResponder>();
        if (attackEventResponder != null) {
            attackEventResponder.BaseDelay = timeBetweenAttacks;
        }

        return bullet;
    }

    private List<Attack> conjuredWeapons = new List<Attack>();
}
