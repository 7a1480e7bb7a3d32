/*
 * A sigil variant with the fiery rune whose explosions try to apply Burning to the enemies they
 * hit. It overrides no explosion prefab, so it uses the base flame nova particles, and its rune
 * reference equals the base default.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfernalSigilTalent : SigilTalent
{
    public override string ReferenceName => "Infernal Sigil";

    public override string Description	=>	$"Killing {EffectiveEnemyKillRequirement} enemies creates a Fiery {GameplayElementsToDisplay()[0].Name} that explodes {ExplosionsPerRune} times dealing {damage} damage " + StringUtility.FormatTextToCalculation($"{abilityPowerRatio} x Ability Power") + $" and applies {StatusEffectsToDisplay()[0].Name}";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override int baseEnemyKillRequirement => 15;

    protected override string runePrefabReference => "FieryRune";

    protected override string GetLocalizedDescription()
    {
        // The six arguments fill the localized template in the same order that the English
        // Description uses.
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillRequirement, GameplayElementsToDisplay()[0].Name, ExplosionsPerRune, damage, abilityPowerRatio, StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var status_effects = new List<StatusEffect>();

        status_effects.Add(new BurningStatusEffect());

        return status_effects;
    }

    protected override void OnEnemyHitByExplosion(EnemyUnit enemy)
    {
        base.OnEnemyHitByExplosion(enemy);

        // Each damaged enemy is offered a fresh Burning instance; whether it is applied is up to
        // TryAddStatusEffect.
        enemy.TryAddStatusEffect(new BurningStatusEffect());
    }
}
