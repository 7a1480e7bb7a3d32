/*
 * Epic quiver talent that, on an 8% (plus shared quiver bonus) basic attack hit, tries to apply a
 * new ConfusedStatusEffect to the most recent enemy the attack hit. The same effect type is listed
 * for display so the text can name it.
 */
using System.Collections.Generic;
using UnityEngine;

public class IronQuiverTalent : OnBasicAttackHitTalent
{
    private const float BONUS_ATTACK_CHANCE = 0.08f;

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Iron Quiver";
        }
    }
    public override string Description
    {
        get
        {
            return "Your attacks have a " + ProcChance * 100f + "% chance to apply " + StatusEffectsToDisplay()[0].Name;
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);
        }
    }

    public override float ProcChance
    {
        get
        {
            // Example: with a 0.02 quiver bonus the chance is 0.10, shown as 10%.
            return BONUS_ATTACK_CHANCE + (runManager == null ? 0f : runManager.CharacterSheet.QuiverProcChanceIncrease);
        }
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        return new List<StatusEffect>() { new ConfusedStatusEffect() };
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f, StatusEffectsToDisplay()[0].Name);
    }

    public override void OnBasicAttackHit(Attack attack)
    {
        // A fresh effect instance is created for each proc; whether it is accepted is left to
        // TryAddStatusEffect.
        attack.MostRecentEnemyHit.TryAddStatusEffect(new ConfusedStatusEffect());
    }
}
