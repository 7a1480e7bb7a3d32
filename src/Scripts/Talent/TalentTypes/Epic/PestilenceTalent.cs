/*
 * Turns on the character sheet's HasPestilence flag and counts a proc each time
 * DecayStatusEffect's static OnPestilenceProcced event fires. The displayed threshold comes from
 * BONUS_DAMAGE_RATIO.
 */
using System.Collections.Generic;
using UnityEngine;

public class PestilenceTalent : Talent
{
    /// <summary>
    /// Shown as a percentage: 0.2 is formatted as 20 in both description strings.
    /// </summary>
    public static float BONUS_DAMAGE_RATIO = .2f;

    public override string ReferenceName => "Pestilence";
    public override string Description => StatusEffectsToDisplay()[0].Name + " instantly kills affected enemies below " +
        (BONUS_DAMAGE_RATIO * 100f).ToString() + "% health. When an enemy affected by " + StatusEffectsToDisplay()[0].Name +
        " dies, " + StatusEffectsToDisplay()[0].Name + " spreads to two enemies instead of one";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        // Template slots: {0}, {2} and {3} take the Decay name, and {1} takes the threshold
        // percentage.
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, BONUS_DAMAGE_RATIO * 100f, StatusEffectsToDisplay()[0].Name, StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new DecayStatusEffect());

        return toReturn;
    }

    public override void Equip()
    {
        runManager.CharacterSheet.HasPestilence = true;
        // The event is static and shared by every DecayStatusEffect, so Unequip must remove this
        // listener, or the talent keeps proccing after it is removed.
        DecayStatusEffect.OnPestilenceProcced.AddListener(ProcTalent);
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.HasPestilence = false;
        DecayStatusEffect.OnPestilenceProcced.RemoveListener(ProcTalent);
    }
}
