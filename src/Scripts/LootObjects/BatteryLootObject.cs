/*
 * On pickup, gives one charge to a random charge-based ability and shows healing particles on the
 * player, but only if such an ability exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BatteryLootObject : LootObject
{
    const int CHARGES_TO_GAIN = 1;

    public override void ActiveLootEffect()
    {
        base.ActiveLootEffect();

        bool class_is_alchemist = runManager.CharacterClass is AlchemistClass;

        // Other classes can only pick abilities without a maximum charge count, while alchemists
        // can pick any ability that uses charges.
        List<Ability> abilities_with_cooldown = runManager.CharacterSheet.AbilityList.Where(a =>
            a.AbilityUsesCharges && 
            (class_is_alchemist || !a.AbilityHasMaxCharges))
            .ToList();

        if (abilities_with_cooldown.Count > 0)
        {
            Ability random_ability_with_charges = abilities_with_cooldown[Random.Range(0, abilities_with_cooldown.Count)];

            // For alchemists, the chosen ability's own extra charges also go up by one before the
            // charge is granted.
            if (class_is_alchemist)
            {
                random_ability_with_charges.AbilitySpecificChargesAddition++;
            }
               

            random_ability_with_charges.GainCharges(CHARGES_TO_GAIN);

            runManager.PlayerInstance.AddHealingParticles();
        }
    }
}
