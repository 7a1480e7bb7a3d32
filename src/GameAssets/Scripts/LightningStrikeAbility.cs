/*
 * Strike ability, shown as "Blast Strike", that spawns the "LightningStrike" prefab with fade-in
 * turned off and applies no on-hit effect. Upgrade A adds one buffed attack on top of the base
 * strike count, and upgrade B lowers the cost from 20 to 10. The Description property appends the
 * upgrade lines only in game, when run state is read.
 */
using UnityEngine;
using UnityEngine.Events;

public class LightningStrikeAbility : AttackStrikeAbility
{
    private const int BASIC_COST = 20;
    private const string LIGHTNING_STRIKE_PROJECTILE_PREFAB = "LightningStrike";
    private const int PRESERVATION_COST_REDUCTION = 10;

    public override string ReferenceName => "Blast Strike";

    public override string Description
    {
        get
        {
            string return_val = $"Your next {EffectiveNumberOfAttacksBuffed} attacks create a blast of energy dealing {Damage} {StringUtility.FormatTextToCalculation($"{AttackDamageScaling}x Attack Damage")} damage to all enemies hit";

            // Upgrade lines are added only InGame, because they read the run's character sheet.
            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    return_val += $"\n\n<b>[{UpgradeAName}]</b> enhances an additional attack";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    return_val += $"\n\n<b>[{UpgradeBName}]</b> costs {PRESERVATION_COST_REDUCTION} less Rage";
                }
            }

            return return_val;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EffectiveNumberOfAttacksBuffed, Damage, AttackDamageScaling);
    }

    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(base.GetUpgradeBShortDescription(), PRESERVATION_COST_REDUCTION);
    }

    public override int BaseNumberOfAttacksBuffed
    {
        get
        {
            // With StrikeCount 2 and upgrade A this gives 3, before EffectiveNumberOfAttacksBuffed
            // applies the strike multiplier.
            int return_val = base.BaseNumberOfAttacksBuffed;

            if (runManager != null && runManager.CharacterSheet.HasAbilityUpgradeA)
            {
                return_val++;
            }

            return return_val;
        }
    }

    public override string UpgradeBDescription
    {
        get
        {
            return string.Format(base.UpgradeBDescription, PRESERVATION_COST_REDUCTION);
        }
    }

    public override int BaseCost
    {
        get
        {
            if (runManager != null && runManager.CharacterSheet.HasAbilityUpgradeB)
            {
                // This returns the reduction constant itself, 10, which equals 20 − 10 only
                // because the reduction is half the base cost.
                return PRESERVATION_COST_REDUCTION;
            }

            return BASIC_COST;
        }
    }

    public override float AttackDamageScaling => .75f;
    public override float BaseCooldown => 15;
    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(LIGHTNING_STRIKE_PROJECTILE_PREFAB);

    public override Color BuffLightColor => (Color.yellow + Color.red) / 2;

    /// <summary>
    /// The base FireProjectile goes through this method, so every blast is fired without fade-in.
    /// </summary>
    protected override FireProjectileExecution CreateProjectileExecution(Direction direction)
    {
        FireProjectileExecution projectile_execution = base.CreateProjectileExecution(direction);
        projectile_execution.FadeIn = false;
        return projectile_execution;
    }
}
