/*
 * A candy that cuts TimeBetweenAttacks by 2% of its current value. It stores the exact amount so
 * that removal adds that same amount back.
 */
using UnityEngine;

public class GumballLootObject : CandyLootObject
{
    public const float ATTACK_SPEED_RATIO = 0.02f; // 2%

    float timeBetweenAttacksRemoved;

    protected override void AddBuff()
    {
        // For example, a value of 0.5 removes 0.01, which leaves 0.49.
        float attack_speed_ratio_to_add = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_RATIO;
        runManager.CharacterSheet.TimeBetweenAttacks -= attack_speed_ratio_to_add;

        timeBetweenAttacksRemoved = attack_speed_ratio_to_add;
    }

    protected override void RemoveBuff()
    {
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
    }
}
