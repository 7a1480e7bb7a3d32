/*
 * Defines a thrown-ingredient talent whose damage is three times ability power, with a minimum of
 * 1 during a run. It puts a random negative status effect on every enemy each ingredient damages,
 * since FireProjectile hooks OnAttackHit to each projectile's damage event.
 */
using System;
using UnityEngine;

public class FlowersTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Flowers!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw an Ingredient in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation(ABILITY_POWER_RATIO.ToString() + " x Ability Power", true, false) + " Damage and applies a Random Status Effect"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Epic; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Ingredient"; }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }
    protected override int damage
    {
        get
        {
            // E.g. a multiplier of 0.1 gives 0.3, which rounds to 0 and is raised to 1; without a
            // run manager the ratio 3 is returned unclamped.
            if (runManager != null) return Mathf.Max(1, Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier * ABILITY_POWER_RATIO));
            return Mathf.RoundToInt(ABILITY_POWER_RATIO);
        }
    }

    private const int ABILITY_POWER_RATIO = 3;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, ABILITY_POWER_RATIO);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;
        bullet.OnUnitDamaged.AddListener(OnAttackHit);

        return bullet;
    }

    public void OnAttackHit(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;
        if (enemy == null) return;

        // A new random effect is drawn for each hit, so repeated hits on one enemy can apply
        // different effects.
        enemy.TryAddStatusEffect(StatusEffect.GetRandomNegativeStatusEffect());
    }
}
