/*
 * When applied, grants one potion ability of a random type, with a random herb as its second
 * ingredient. INGREDIENT_COUNT is used only in the description text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RareAlchemistRelic : RareRelic
{
    private const int INGREDIENT_COUNT = 2;
    /// <summary>
    /// Random.Range with ints excludes its upper bound, so indices 0 to 3 pick evenly among these
    /// four types.
    /// </summary>
    private static List<Type> potionTypes = new List<Type>
        {
            typeof(PotionLanceAbility),
            typeof(PotionBoltAbility),
            typeof(PotionWaveAbility),
            typeof(PotionNovaAbility)
        };
    public override string PositiveDescription => string.Format(base.PositiveDescription, INGREDIENT_COUNT);

    protected override void Apply()
    {
        base.Apply();
        Type potion_type = potionTypes[UnityEngine.Random.Range(0, potionTypes.Count)];
        HerbType herb_type = Herbs.GetRandomHerbType();

        // Activator needs each listed type to have a public parameterless constructor.
        Ability ability = (Ability)Activator.CreateInstance(potion_type);
        ability.SecondIngredient = herb_type;
        runManager.AddAbility(ability, null);
    }
}
