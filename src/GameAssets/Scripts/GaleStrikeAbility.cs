/*
 * Strike ability that spawns the "GaleStrike" prefab and knocks each damaged enemy back by
 * KNOCKBACK_DISTANCE. It has no status effects, so its descriptions take three values, and the
 * base class handles counting, damage and firing.
 */
using UnityEngine;
using UnityEngine.Events;

public class GaleStrikeAbility : AttackStrikeAbility
{
    private const string GALE_STRIKE_PROJECTILE_PREFAB = "GaleStrike";
    public const float KNOCKBACK_DISTANCE = 2;

    public override string ReferenceName => "Gale Strike";

    public override string Description => $"Your next {EffectiveNumberOfAttacksBuffed} attacks create a gust of wind dealing {Damage} {StringUtility.FormatTextToCalculation($"{AttackDamageScaling}x Attack Damage")} damage to all enemies hit and knocking them back";

    protected override string GetLocalizedDescription()
    {
        // Three values only, with no status effect name, unlike the other strikes.
        return string.Format(base.GetLocalizedDescription(), EffectiveNumberOfAttacksBuffed, Damage, AttackDamageScaling);
    }

    public override int BaseCost => 20;

    public override float BaseCooldown => 15;

    public override float AttackDamageScaling => 0.75f;

    public override float DirectionalRotationOffset => -90;

    public override float BaseFireOffsetPosition => 1.75f;

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(GALE_STRIKE_PROJECTILE_PREFAB);

    public override Color BuffLightColor => new Color(.31f, .85f, .35f);

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet return_val = base.FireProjectile(direction);

        if (return_val == null)
        {
            return null;
        }

        // Attached per spawned strike, so each enemy it damages is knocked back.
        return_val.OnUnitDamaged.AddListener(OnUnitHit);

        return return_val;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        // Only enemies can be knocked back; any other unit just logs an error.
        if (unit is EnemyUnit)
        {
            ((EnemyUnit)unit).Knockback(KNOCKBACK_DISTANCE);
        }
        else
        {
            Debug.LogError("Trying to knock back a non-enemy?");
        }
    }
}
