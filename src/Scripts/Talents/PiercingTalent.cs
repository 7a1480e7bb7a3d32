/*
 * Each equip adds one to AttackPiercing and sets the per-pierce damage and knockback multipliers
 * to 0.5. Unequip takes back only the pierce count and leaves both multipliers set. The
 * descriptions read AttackPiercing directly.
 */
using UnityEngine;

public class PiercingTalent : Talent
{
    public const int PIERCING_TO_GIVE = 1;
    public const float DAMAGE_REDUCTION_PER_PIERCE = 0.5f;
    public const float KNOCKBACK_REDUCTION_PER_PIERCE = 0.5f;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Piercing Blows";
    /// <summary>
    /// runManager must be set when this text is built, because the current pierce count is read
    /// from it.
    /// </summary>
    public override string Description => $"Your attacks pierce through an additional target with {DAMAGE_REDUCTION_PER_PIERCE * 100f}% less damage and knockback each time (Current: {runManager.CharacterSheet.AttackPiercing})";
    public override string Enhancement => string.Format(base.Enhancement, $"{runManager.CharacterSheet.AttackPiercing}");

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), DAMAGE_REDUCTION_PER_PIERCE * 100f, runManager.CharacterSheet.AttackPiercing);
    }

    public override void Equip()
	{
        runManager.CharacterSheet.AttackPiercing++;
        // These are assignments, not additions. Example: two equips raise AttackPiercing by 2, but
        // each multiplier stays at 0.5.
        runManager.CharacterSheet.BasicAttackPierceDamageMultiplier = DAMAGE_REDUCTION_PER_PIERCE;
        runManager.CharacterSheet.BasicAttackPierceKnockbackMultiplier = KNOCKBACK_REDUCTION_PER_PIERCE;
    }

    public override void Unequip()
	{
        runManager.CharacterSheet.AttackPiercing--;
    }
}
