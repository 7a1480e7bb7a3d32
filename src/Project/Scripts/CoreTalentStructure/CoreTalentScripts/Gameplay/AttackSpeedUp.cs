/*
 * Core talent that shortens the character sheet's time between attacks by a fraction of its
 * current value and scales the throwing weapon interval by 0.975. Unequip adds back the stored
 * attack amount.
 */
using UnityEngine;

[Category("Core")]
public class AttackSpeedUpTalent : Talent
{
    public const float TIME_BETWEEN_ATTACKS_REDUCTION = 0.05f;

    private float amountRemoved;

    public override TalentRarity Rarity => TalentRarity.Common;

    public override string ReferenceName
    {
        get
        {
            return "Attack Speed Up";
        }
    }

    public override string Description
    {
        get
        {
            return "Attack Speed is increased by " + (100.0f * TimeBetweenAttacksReduction) + "%";
        }
    }

    /// <summary>
    /// Virtual so a subclass can change the fraction; Equip and both description texts read it.
    /// </summary>
    public virtual float TimeBetweenAttacksReduction { get { return TIME_BETWEEN_ATTACKS_REDUCTION; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * TimeBetweenAttacksReduction);
    }

    public override void Equip()
    {
        // Example: 0.8s with 0.05 removes 0.04s, leaving 0.76s. The absolute amount is stored so
        // Unequip adds back exactly that much.
        amountRemoved = runManager.CharacterSheet.TimeBetweenAttacks * TimeBetweenAttacksReduction;
        runManager.CharacterSheet.TimeBetweenAttacks -= amountRemoved;

        runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows = runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows * 0.975f;

        
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.TimeBetweenAttacks += amountRemoved;
    }
}
