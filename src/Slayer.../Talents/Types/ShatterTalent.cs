/*
 * Adds 0.10 to the character's bonus critical-strike chance against Frostbitten enemies, once, on
 * Equip. The text reports this as 10%, along with the critical multiplier read from the character
 * sheet.
 */
using System.Collections.Generic;

public class ShatterTalent : Talent
{
    private const float CRITICAL_STRIKE_CHANCE_TO_ADD = 0.10f;

    public override string ReferenceName => "Shatter";
    public override string Description => $"Enemies that are Frostbitten have an additional {(CRITICAL_STRIKE_CHANCE_TO_ADD * 100f)}% chance to be critically struck by Abilities (dealing {(runManager == null ? 2f : runManager.CharacterSheet.CriticalHitDamageMultiplier)}x damage)";
    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var effects = new List<StatusEffect>();
        effects.Add(new FrostbiteStatusEffect());
        return effects;
    }

    protected override string GetLocalizedDescription()
    {
        // Template slots are {0} = 10 (the percent chance) and {1} = CriticalHitDamageMultiplier,
        // or 2 when there is no runManager.
        return string.Format(base.GetLocalizedDescription(), CRITICAL_STRIKE_CHANCE_TO_ADD * 100f, runManager == null ? 2f : runManager.CharacterSheet.CriticalHitDamageMultiplier);
    }


    public override void Equip()
    {
        runManager.CharacterSheet.BonusCritChanceWhenFrostbitten += CRITICAL_STRIKE_CHANCE_TO_ADD;
    }
}
