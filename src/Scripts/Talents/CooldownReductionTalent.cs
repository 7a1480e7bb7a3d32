/*
 * Lowers the ability cooldown ratio when equipped and adds back exactly the stored amount when
 * unequipped. The cut is proportional to the current ratio but never exceeds the flat
 * CooldownReductionRatio.
 */
using UnityEngine;

public class CooldownReductionTalent : Talent
{
    public const float COOLDOWN_REDUCTION_RATIO = 0.05f;
    float amountRemoved;

    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Lower Cooldowns"; } }
    /// <summary>
    /// The {0:0} format rounds to a whole percent, so 0.05 gives 5 and the rare 0.1 gives 10.
    /// </summary>
    public override string Description { get { return "Reduces the cooldown of abilities by " + string.Format("{0:0}", 100.0f * CooldownReductionRatio) + "%"; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), string.Format("{0:0}", 100.0f * CooldownReductionRatio));
    }
    public virtual float CooldownReductionRatio { get { return COOLDOWN_REDUCTION_RATIO; } }

    public override void Equip()
    {
        // Example: ratio 1.0 removes min(0.05, 0.05) = 0.05; a second copy at 0.95 removes 0.0475;
        // at ratio 2.0 the cap holds it at 0.05.
        amountRemoved = Mathf.Min(runManager.CharacterSheet.AbilityCooldownRatio * CooldownReductionRatio, CooldownReductionRatio);
        runManager.CharacterSheet.AbilityCooldownRatio -= amountRemoved;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.AbilityCooldownRatio += amountRemoved;
    }
}
