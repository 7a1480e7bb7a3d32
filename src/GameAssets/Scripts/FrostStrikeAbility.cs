/*
 * Strike ability, shown as "Glacial Strike", that spawns the "FrostStrike" prefab and puts a new
 * FrostbiteStatusEffect on each enemy it damages. It differs from the other strikes in its larger
 * fire offset and in turning off fade-in on the projectile execution. AttackStrikeAbility handles
 * the buff counting, damage and firing.
 */
using UnityEngine;
using UnityEngine.Events;

public class FrostStrikeAbility : AttackStrikeAbility
{
    public const float SLOW_RATIO = 0.3f;

    private const string FROST_STRIKE_PROJECTILE_PREFAB = "FrostStrike";

    public override string ReferenceName => "Glacial Strike";
    /// <summary>
    /// Index 0 is the frostbite effect from GetStatusEffectsToDisplay; the localized version fills
    /// the same four values.
    /// </summary>
    public override string Description => $"Your next {EffectiveNumberOfAttacksBuffed} attacks create a blizzard dealing {Damage} {StringUtility.FormatTextToCalculation($"{AttackDamageScaling}x Attack Damage")} damage and applying {StatusEffectsToDisplay()[0].Name} to all enemies hit";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EffectiveNumberOfAttacksBuffed, Damage, AttackDamageScaling, StatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 20;
    public override float BaseCooldown => 15;
    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(FROST_STRIKE_PROJECTILE_PREFAB);

    /// <summary>
    /// The strike appears 3 units plus the player's range along the attack direction, further out
    /// than the strikes that use 1.75.
    /// </summary>
    public override float BaseFireOffsetPosition => 3;

    public override Color BuffLightColor => Color.cyan;

    public override float AttackDamageScaling => 0.75f;

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> statusEffects = new System.Collections.Generic.List<StatusEffect>();
        statusEffects.Add(new FrostbiteStatusEffect());
        return statusEffects;

    }

    /// <summary>
    /// The base FireProjectile builds its execution through this virtual method, so every frost
    /// strike is fired without fade-in.
    /// </summary>
    protected override FireProjectileExecution CreateProjectileExecution(Direction direction)
    {
        FireProjectileExecution fire_projectile_execution = base.CreateProjectileExecution(direction);

        fire_projectile_execution.FadeIn = false;

        return fire_projectile_execution;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet return_val = base.FireProjectile(direction);

        if (return_val == null)
        {
            return null;
        }

        // The hit listener is added to each spawned strike, so frostbite is applied per damaged
        // enemy.
        return_val.OnUnitDamaged.AddListener(OnUnitHitByFrostStrike);

        return return_val;
    }

    private void OnUnitHitByFrostStrike(Attack attack, Unit unit)
    {
        EnemyUnit enemy_unit = unit as EnemyUnit;

        if (enemy_unit != null)
        {
            // Each hit gets a new effect instance.
            enemy_unit.TryAddStatusEffect(new FrostbiteStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
