/*
 * A candy that adds 0.02 to critical strike chance while its buff lasts, then subtracts the same
 * amount.
 */
using UnityEngine;

public class CloverLootObject : CandyLootObject
{
    public const float CRITICAL_STRIKE_CHANCE_TO_COLLECT = 0.02f;

    protected override void AddBuff()
    {
        runManager.CharacterSheet.CriticalStrikeChance += CRITICAL_STRIKE_CHANCE_TO_COLLECT;
    }

    protected override void RemoveBuff()
    {
        runManager.CharacterSheet.CriticalStrikeChance -= CRITICAL_STRIKE_CHANCE_TO_COLLECT;
    }
}
