/*
 * Raises ability damage by adding AbilityDamageMultiplier (0.2, shown as 20%) to the shared
 * CharacterSheet.AbilityPowerMultiplier on Equip, and subtracting the same amount on Unequip.
 */
using UnityEngine;
using UnityEngine.Events;

public class AbilityPowerUpTalent : Talent
{
    public const float ABILITY_DAMAGE_MULTIPLIER = 0.2f;

    public override TalentRarity Rarity => TalentRarity.Common;

    public override string ReferenceName => "Ability Power Up";

    public override string Description => "Abilities gain " + (AbilityDamageMultiplier * 100f) + "% bonus damage to enemies";

    /// <summary>
    /// Subclasses can override this bonus. Equip and Unequip both read it, so an override must
    /// return the same value at both times or the sheet's multiplier drifts.
    /// </summary>
    public virtual float AbilityDamageMultiplier => ABILITY_DAMAGE_MULTIPLIER;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (AbilityDamageMultiplier * 100f));
    }

    public override void Equip()
    {
        runManager.CharacterSheet.AbilityPowerMultiplier += AbilityDamageMultiplier;
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.AbilityPowerMultiplier -= AbilityDamageMultiplier;
    }
}
