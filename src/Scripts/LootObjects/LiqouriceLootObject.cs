/*
 * A candy that adds 1 to attack damage while its buff lasts, then subtracts it.
 */
using UnityEngine;

public class LiqouriceLootObject : CandyLootObject
{
    public const int ATTACK_DAMAGE_TO_GAIN = 1;

    protected override void AddBuff()
    {
        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_TO_GAIN;
    }

    protected override void RemoveBuff()
    {
        runManager.CharacterSheet.AttackDamage -= ATTACK_DAMAGE_TO_GAIN;
    }
}
