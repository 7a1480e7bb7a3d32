/*
 * Listens for the combat manager's status-effect-duplicated event. When the duplicated effect is
 * Feared, it deals 35% of the enemy's effective max health as damage and procs. The Enhancement
 * text and the descriptions are formatted with the Feared name taken from the displayed status
 * effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DespairTalent : Talent
{
    const float HEALTH_PERCENTAGE_TO_DEAL = .35f;
    public override string ReferenceName => "Despair";
    public override string Description => "If " + StatusEffectsToDisplay()[0].Name + " is applied to an enemy that " +
        "is already " + StatusEffectsToDisplay()[0].Name + " they take " +
        "damage equal to " + (HEALTH_PERCENTAGE_TO_DEAL * 100f).ToString() + "% of their Maximum Health Points";

    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new FearedStatusEffect());

        return toReturn;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, StatusEffectsToDisplay()[0].Name, HEALTH_PERCENTAGE_TO_DEAL * 100f);
    }

    public override void Equip()
    {
        combatManager.OnStatusEffectDuplicated.AddListener(OnStatusEffectDuplicated);
    }

    void OnStatusEffectDuplicated(StatusEffect status_effect, EnemyUnit enemy_unit)
    {
        // Checks the type of the effect instance, so any subclass of FearedStatusEffect also
        // triggers the damage.
        if (!(status_effect is FearedStatusEffect)) return;

        // Rounded to the nearest integer: 40 max HP gives 14, and 25 max HP gives 8.75, which
        // rounds to 9.
        int healthAmount = Mathf.RoundToInt(enemy_unit.EffectiveMaxHealthPoints * HEALTH_PERCENTAGE_TO_DEAL);

        enemy_unit.TryTakeDamage(healthAmount);

        ProcTalent();
    }
}
