/*
 * A candy that adds 0.05 to base range while its buff lasts, then takes it away again.
 */
using UnityEngine;

public class ColaBottleLootObject : CandyLootObject
{
    public const float RANGE_TO_COLLECT = 0.05f;

    protected override void AddBuff()
    {
        runManager.CharacterSheet.BaseRange += RANGE_TO_COLLECT;
    }

    protected override void RemoveBuff()
    {
        runManager.CharacterSheet.BaseRange -= RANGE_TO_COLLECT;
    }
}
