/*
 * A candy that cuts AbilityCooldownRatio by 2% of its current value. It adds up what it removed so
 * removal can restore it.
 */
using UnityEngine;

public class HourglassLootObject : CandyLootObject
{
    public const float COOLDOWN_REDUCTION_TO_GRANT = 0.02f; //2% reduction

    float cooldownRemoved;

    protected override void AddBuff()
    {
        // For example, a ratio of 1 removes 0.02, which leaves 0.98.
        float cooldown_reduction_to_add = runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_TO_GRANT;
        runManager.CharacterSheet.AbilityCooldownRatio -= cooldown_reduction_to_add;

        cooldownRemoved += cooldown_reduction_to_add;
    }

    protected override void RemoveBuff()
    {
        runManager.CharacterSheet.AbilityCooldownRatio += cooldownRemoved;
        cooldownRemoved = 0;
    }
}
