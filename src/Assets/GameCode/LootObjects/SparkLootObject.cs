/*
 * Candy loot whose buff creates a random potion ability from a fixed list of four, gives it a
 * random herb as second ingredient and activates it at once. It has nothing to remove afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SparkLootObject : CandyLootObject
{
    private static List<Type> potionTypes = new List<Type>()
    {
        typeof(PotionLanceAbility),
        typeof(PotionBoltAbility),
        typeof(PotionWaveAbility),
        typeof(PotionNovaAbility),
    };

    protected override void AddBuff()
    {
        // The integer Random.Range excludes its upper bound, giving an index from 0 to 3.
        Type potion_type = potionTypes[UnityEngine.Random.Range(0, potionTypes.Count)];

        HerbType second_herb_type = Herbs.GetRandomHerbType();

        // Each listed type needs a public parameterless constructor for Activator.CreateInstance.
        Ability ability = (Ability)Activator.CreateInstance(potion_type);
        ability.SecondIngredient = second_herb_type;
        ability.Activate(true, false, false);
    }

    protected override void RemoveBuff()
    {
    }    
}
