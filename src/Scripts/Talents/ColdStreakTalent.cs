/*
 * Adds 10% critical strike chance while equipped and applies Wounded to any living enemy struck by
 * a critical attack. Equip and Unequip mirror each other: they add and subtract the same
 * CRIT_TO_GAIN and attach and detach the same OnAttackHit listener, so an equip/unequip cycle
 * leaves the sheet as it was. The Wounded instance from GetStatusEffectsToDisplay is used only to
 * name the effect in the text.
 */
using UnityEngine;
    using System.Collections.Generic;

public class ColdStreakTalent : Talent
{
    private const float CRIT_TO_GAIN = 0.10f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Face Melter";
    /// <summary>
    /// The displayed 10 is a literal and does not follow CRIT_TO_GAIN (0.10).
    /// </summary>
    public override string Description => $"You gain {10f}% Critical Strike Chance. Your Critical Strikes apply {StatusEffectsToDisplay()[0].Name}";
    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new WoundedStatusEffect());

        return toReturn;
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), 10f, StatusEffectsToDisplay()[0].Name);
    }

    public override void Equip() {
        runManager.CharacterSheet.CriticalStrikeChance += CRIT_TO_GAIN;
        combatManager.OnAttackHit.AddListener(OnAttackHit);
    }

    public override void Unequip() {
        runManager.CharacterSheet.CriticalStrikeChance -= CRIT_TO_GAIN;
        combatManager.OnAttackHit.RemoveListener(OnAttackHit);
    }

    private void OnAttackHit(Attack attack)
	{
        // Only critical hits go on. Enemies that are already dead are skipped, so no status is
        // added to them.
        if (!attack.MostRecentCrit) {
            return;
        }

        if (attack.MostRecentEnemyHit.Dead) {
            return;
        }

        attack.MostRecentEnemyHit.TryAddStatusEffect(new WoundedStatusEffect());

        ProcTalent();
    }
}
