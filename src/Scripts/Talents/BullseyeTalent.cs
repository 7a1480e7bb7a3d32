/*
 * Triples the stored critical strike chance once at equip time, while the description also shows
 * the current critical damage multiplier.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class BullseyeTalent : Talent
{
    public override string ReferenceName
    {
        get { return "Bullseye"; }
    }

    public override string Description
    {
        get
        {
            // The value falls back to 2 when runManager is not set, so the text can be built
            // without a character sheet.
            float critical_hit_damage_multiplier = runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2f;
            return "Your Critical Strike Chance is tripled (Critical Strikes deal " + critical_hit_damage_multiplier.ToString() + "x damage)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        float critical_hit_damage_multiplier = runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2f;
        return string.Format(base.GetLocalizedDescription(), critical_hit_damage_multiplier);
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override void Equip()
    {
        // This multiplies whatever chance the sheet holds now; for example, 0.1 becomes 0.3.
        runManager.CharacterSheet.CriticalStrikeChance *= 3f;
    }
}
