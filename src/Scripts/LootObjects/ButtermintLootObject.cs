/*
 * A candy whose buff takes one second off the cooldown of one random ability that is currently on
 * cooldown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ButtermintLootObject : CandyLootObject
{
    public const float ABILITY_COOLDOWN_REDUCTION = 1f;

    protected override void AddBuff()
    {
        //gain time to one random ability cooldown

        List<Ability> abilities_with_cooldown = runManager.CharacterSheet.AbilityList.Where(a => a.AbilityIsOnCooldown).ToList();

        // If no ability is on cooldown, the pickup does nothing.
        if (abilities_with_cooldown.Count > 0)
        {
            Ability random_ability_with_cooldown = abilities_with_cooldown[Random.Range(0, abilities_with_cooldown.Count)];
            random_ability_with_cooldown.ReduceCooldown(ABILITY_COOLDOWN_REDUCTION);
        }
    }

    /// <summary>
    /// The cooldown cut is applied once, so there is nothing to undo here.
    /// </summary>
    protected override void RemoveBuff()
    {
        
    }
}
