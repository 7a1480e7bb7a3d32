/*
 * A candy that raises a random ability's own extra charges by one and grants it one charge.
 * RemoveBuff takes none of this back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChocolateLootObject : CandyLootObject
{
    protected override void AddBuff()
    {
        //gain 1 charge on a random ability

        List<Ability> abilities = runManager.CharacterSheet.AbilityList.ToList();

        // Picks from all abilities, whether or not they are on cooldown.
        Ability random_ability = abilities[Random.Range(0, abilities.Count)];
        random_ability.AbilitySpecificChargesAddition += 1;
        random_ability.GainCharges(1);

    }

    protected override void RemoveBuff()
    {
        
    }
}
