/*
 * A Sigil talent with a 15-kill base requirement, a MysteryRune prefab and
 * ConfusionTrapNovaParticles explosions. On top of the base explosion handling, it applies
 * Confused to each enemy an explosion hits. Damage, ability power ratio, explosion count and the
 * effective kill requirement come from SigilTalent.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnknownSigilTalent : SigilTalent
{
    public override string ReferenceName => "Unknown Sigil";
    public override string Description => $"Killing {EffectiveEnemyKillRequirement} enemies creates a Mystery {GameplayElementsToDisplay()[0].Name} that explodes {ExplosionsPerRune} times dealing {damage} damage {StringUtility.FormatTextToCalculation($"{abilityPowerRatio} x Ability Power")} and applies {StatusEffectsToDisplay()[0].Name}";
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override int baseEnemyKillRequirement => 15;
    protected override string runePrefabReference => "MysteryRune";
    protected override string explosionPrefabReference => "ConfusionTrapNovaParticles";

    protected override string GetLocalizedDescription()
	{
        // The placeholders in the localized text must follow this order: kill requirement, element
        // name, explosion count, damage, ratio, status name.
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillRequirement, GameplayElementsToDisplay()[0].Name, ExplosionsPerRune, damage, abilityPowerRatio, StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new ConfusedStatusEffect());

        return toReturn;
    }

    protected override void OnEnemyHitByExplosion(EnemyUnit enemy)
    {
        base.OnEnemyHitByExplosion(enemy);

        // Added after the base handler runs, so Confused is applied on top of its effect each time
        // this handler is called.
        enemy.TryAddStatusEffect(new ConfusedStatusEffect());
    }
}
