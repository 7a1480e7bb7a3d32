/*
 * Shoots a fireball that applies Burning to any enemy it collides with. Upgrade A raises damage
 * from 10 to 20 and cuts the cooldown from 8 to 6 seconds. Upgrade B makes the fireball pierce.
 * Each enemy then lowers its bonus damage by 8, shrinks it in proportion to its remaining damage
 * and destroys it once damage reaches zero. The description, damage and cooldown use the base
 * values unless the game is in progress; only then are the upgrade flags read.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireballAbility : ProjectileAbility
{
    private const int RANK_TWO_DAMAGE_INCREASE = 10;
    private const float RANK_TWO_COOLDOWN_REDUCTION = 2f;
    private const int SPIRIT_FLAME_DAMAGE_DECREASE = 8;

    private const int BASIC_DAMAGE = 10;
    private const float BASIC_COOLDOWN = 8f;
    private const string FIREBALL_PREFAB_REFERENCE = "Fireball";

    public override string ReferenceName { get { return FIREBALL_PREFAB_REFERENCE; } }
    public override string Description
    {
        get
        {
            // Outside the InGame state the text shows the base 10, and no upgrade lines are added.
            int dmg = BASIC_DAMAGE;

            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                dmg = Damage;
            }

            string baseDescription = "Shoot a fireball that deals " + dmg.ToString() + " damage and applies " + StatusEffectsToDisplay()[0].Name;
            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    // Rich-text lines are added for each upgrade the character owns, so both can
                    // appear together.
                    baseDescription += "\n\n<b>[" + UpgradeAName + "]</b> +" + RANK_TWO_DAMAGE_INCREASE.ToString() + " damage, -" + RANK_TWO_COOLDOWN_REDUCTION.ToString() + "s cooldown";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    baseDescription += "\n\n<b>[" + UpgradeBName + "]</b> pierces enemies, dealing -" + SPIRIT_FLAME_DAMAGE_DECREASE.ToString() + " damage each time";
                }
            }
            return baseDescription;
        }
    }
    protected override string GetLocalizedDescription()
    {
        int dmg = BASIC_DAMAGE;

        if (gameFlowManager.CurrentGameState == GameState.InGame)
        {
            dmg = Damage;
        }
        return string.Format(base.GetLocalizedDescription(), dmg, StatusEffectsToDisplay()[0].Name);
    }
    protected override string GetUpgradeAShortDescription()
    {
        return string.Format(base.GetUpgradeAShortDescription(), RANK_TWO_DAMAGE_INCREASE, RANK_TWO_COOLDOWN_REDUCTION);
    }
    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(base.GetUpgradeBShortDescription(), SPIRIT_FLAME_DAMAGE_DECREASE);
    }
    public override string UpgradeADescription
    {
        get
        {
            return string.Format(base.UpgradeADescription, RANK_TWO_DAMAGE_INCREASE, RANK_TWO_COOLDOWN_REDUCTION);
        }
    }
    public override string UpgradeBDescription
    {
        get
        {
            return string.Format(base.UpgradeBDescription, SPIRIT_FLAME_DAMAGE_DECREASE);
        }
    }
    public override int BaseCost { get { return 10; } }
    /// <summary>
    /// Example: in game with upgrade A, 8 - 2 = 6 seconds; otherwise 8.
    /// </summary>
    public override float BaseCooldown { get { if (!gameFlowManager.IsInGame) { return BASIC_COOLDOWN; } if (!runManager.CharacterSheet.HasAbilityUpgradeA) { return BASIC_COOLDOWN; } return (BASIC_COOLDOWN - RANK_TWO_COOLDOWN_REDUCTION); } }
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> ret = new List<StatusEffect>();
        ret.Add(new BurningStatusEffect());
        return ret;
    }
    /// <summary>
    /// In game with upgrade A, 10 + 10 = 20; otherwise 10.
    /// </summary>
    public override int BaseDamage { get { if (!gameFlowManager.IsInGame) { return BASIC_DAMAGE; } if (!runManager.CharacterSheet.HasAbilityUpgradeA) { return BASIC_DAMAGE; } return BASIC_DAMAGE + RANK_TWO_DAMAGE_INCREASE; } }
    public override GameObject ProjectilePrefab { get { return resourcesManager.GetAbilityPrefab(FIREBALL_PREFAB_REFERENCE); } }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null) { return null; }

        // The hook is attack collision rather than unit damage, and the handler below does the
        // burning and the piercing decay.
        bullet.OnAttackCollided.AddListener(OnUnitHit);

        // Without upgrade B the bullet keeps its default piercing.
        if (runManager.CharacterSheet.HasAbilityUpgradeB)
            bullet.EnableMaxPiercing();

        return bullet;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit != null)
        {
            enemyUnit.TryAddStatusEffect(new BurningStatusEffect());

            if(runManager.CharacterSheet.HasAbilityUpgradeB)
            {
                // Example with both upgrades: if the hit drops attack.Damage from 20 to 12, the
                // ratio is 0.6 and the scale becomes 0.5 + 0.3 = 0.8. The next hit gives 4, ratio
                // 0.2 and scale 0.6; the one after that reaches -4 and destroys the fireball.
                attack.AdjustBonusDamage(-SPIRIT_FLAME_DAMAGE_DECREASE);
                float ratio = ((float)attack.Damage / (float)this.Damage);
                attack.transform.localScale = (0.5f + (0.5f * ratio)) * Vector3.one;

                // Destroying the fireball here ends the pierce once its damage is used up, so it
                // cannot hit for zero or negative damage.
                if (attack.Damage <= 0)
                {
                    Object.Destroy(attack.gameObject);
                }
            }
        }
    }
}
