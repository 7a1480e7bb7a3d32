/*
 * Strike ability whose buffed attacks spawn the "BlazingStrike" ability prefab and put a new
 * BurningStatusEffect on each enemy it damages. AttackStrikeAbility supplies the buff counting,
 * damage and firing; this class sets the cost, cooldown, placement offsets and light colour, and
 * hooks the hit listener onto each spawned projectile.
 */
using UnityEngine;

public class BlazingStrikeAbility : AttackStrikeAbility
{
    private const string BLAZING_STRIKE_PROJECTILE_PREFAB = "BlazingStrike";

    public override string ReferenceName => "Blazing Strike";
    /// <summary>
    /// Index 0 of the status effects is the burning effect added in GetStatusEffectsToDisplay; the
    /// localized text fills the same four values in the same order.
    /// </summary>
    public override string Description => $"Your next {EffectiveNumberOfAttacksBuffed} attacks create a pillar of flame dealing {Damage} {StringUtility.FormatTextToCalculation($"{AttackDamageScaling}x Attack Damage")} damage and applying {StatusEffectsToDisplay()[0].Name} to all enemies hit";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EffectiveNumberOfAttacksBuffed, Damage, AttackDamageScaling, StatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 20;

    public override float BaseCooldown => 15;

    public override float DirectionalRotationOffset => -90;

    public override float BaseFireOffsetPosition => 1.75f;

    /// <summary>
    /// Strike damage is rounded up from AttackDamage times this, so 10 attack damage gives 8.
    /// </summary>
    public override float AttackDamageScaling => 0.75f;

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(BLAZING_STRIKE_PROJECTILE_PREFAB);
    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> statusEffects = new System.Collections.Generic.List<StatusEffect>();
        statusEffects.Add(new BurningStatusEffect());
        return statusEffects;

    }

    public override Color BuffLightColor => new Color(.7f, .22f, .22f);
    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet return_val = base.FireProjectile(direction);

        if (return_val == null)
        {
            return null;
        }

        // The listener is added to each spawned strike, so every enemy that any strike damages can
        // be set burning.
        return_val.OnUnitDamaged.AddListener(OnUnitHitByBlazingStrike);

        return return_val;
    }

    private void OnUnitHitByBlazingStrike(Attack attack, Unit unit)
    {
        EnemyUnit enemy_unit = unit as EnemyUnit;

        if (enemy_unit != null)
        {
            // Each hit passes a fresh effect instance; TryAddStatusEffect decides whether it
            // applies.
            enemy_unit.TryAddStatusEffect(new BurningStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
