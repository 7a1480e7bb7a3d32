/*
 * Adds 10% critical strike chance and +1 to the critical hit damage multiplier while equipped, and
 * removes exactly the same amounts on Unequip. The descriptions show the player's current Attack
 * Damage as the extra crit damage, or 5 when there is no run manager.
 */
using UnityEngine;

public class GrindstoneTalent : Talent
{
    private const int NORMAL_ATTACK_DAMAGE = 5;
    private const float CRITICAL_STRIKE_MULTIPLIER = 1f;

    /// <summary>
    /// Equip and Unequip must apply the same value for the sheet to return to its earlier state.
    /// </summary>
    private float criticalStrikeChance = 0.10f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Grindstone";
    public override string Description => $"Gain {criticalStrikeChance * 100f}% Critical Strike Chance. Your Critical Strikes deal an additional {(runManager == null ? NORMAL_ATTACK_DAMAGE : runManager.CharacterSheet.AttackDamage)} {StringUtility.FormatTextToCalculation($"{CRITICAL_STRIKE_MULTIPLIER}x Attack Damage")} damage";
    /// <summary>
    /// The enhancement text always receives a fixed 100, whatever the constants are.
    /// </summary>
    public override string Enhancement => string.Format(base.Enhancement, 100f);

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), 100f * criticalStrikeChance, runManager == null? NORMAL_ATTACK_DAMAGE : runManager.CharacterSheet.AttackDamage, CRITICAL_STRIKE_MULTIPLIER);
    }

    public override void Equip()
	{
        runManager.CharacterSheet.CriticalStrikeChance += criticalStrikeChance;

        // The change is additive: a multiplier of 2 becomes 3, and Unequip subtracts the same 1.
        runManager.CharacterSheet.CriticalHitDamageMultiplier += CRITICAL_STRIKE_MULTIPLIER;
    }

    public override void Unequip()
	{
        runManager.CharacterSheet.CriticalStrikeChance -= criticalStrikeChance;
        runManager.CharacterSheet.CriticalHitDamageMultiplier -= CRITICAL_STRIKE_MULTIPLIER;
    }
}
