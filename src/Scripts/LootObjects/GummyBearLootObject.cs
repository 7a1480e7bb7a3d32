/*
 * A candy that adds 0.1 to the ability power multiplier while its buff lasts, then subtracts it.
 */
using UnityEngine;

public class GummyBearLootObject : CandyLootObject
{
    public const float ABILITY_POWER_INCREASE = 0.1f;

    protected override void AddBuff()
    {
        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_INCREASE;
    }

    protected override void RemoveBuff()
    {
        runManager.CharacterSheet.AbilityPowerMultiplier -= ABILITY_POWER_INCREASE;
    }
}
