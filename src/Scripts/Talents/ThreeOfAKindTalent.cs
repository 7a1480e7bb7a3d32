/*
 * When equipped with exactly three abilities, grants one extra potion ability built from four
 * random herbs and cuts the ability cooldown ratio by 25% of its current value. The check happens
 * once, at Equip, and nothing here re-checks it when abilities change later.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThreeOfAKindTalent : Talent
{
    private const int ABILITY_REQUIREMENT = 3;
    private const int INGREDIENTS_FOR_ABILITY = 4;
    private const float COOLDOWN_REDUCTION_INCREASE = 0.25f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Three Of A Kind";
    public override string Description => $"If you control <b>exactly</b> {ABILITY_REQUIREMENT} Abilities you gain a random {INGREDIENTS_FOR_ABILITY} Ingredient Ability and {COOLDOWN_REDUCTION_INCREASE * 100f}% Cooldown Reduction";

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), ABILITY_REQUIREMENT, INGREDIENTS_FOR_ABILITY, COOLDOWN_REDUCTION_INCREASE * 100f);
    }

    public override void Equip() {
        // Any ability count other than 3, higher or lower, leaves the talent with no effect.
        if (runManager.CharacterSheet.AbilityList.Count != ABILITY_REQUIREMENT) {
            return;
        }

        runManager.AddAbility(GenerateRandomPotionAbility());
        // The cut is multiplicative: a ratio of 1.0 becomes 0.75 and 0.8 becomes 0.6, so the cut
        // gets smaller as the ratio falls.
        runManager.CharacterSheet.AbilityCooldownRatio -= (runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_INCREASE);
    }

            /// <summary>
            /// Builds a list of four random herbs and asks PotionCraftingPanel for the ability
            /// matching that list. It then writes the second to fourth herbs onto the returned
            /// ability. Because it is public and static, it needs no talent instance.
            /// </summary>
            public static Ability GenerateRandomPotionAbility(){ 
            List<HerbType> ingredients = new List<HerbType>();

            for (int i = 0; i < INGREDIENTS_FOR_ABILITY; i ++)
		{
			// The int overload excludes 4, so only HerbType values 0 to 3 can appear.
			int randomNumber = UnityEngine.Random.Range(0, 4);
			ingredients.Add((HerbType)randomNumber);
		}

                Ability toReturn = PotionCraftingPanel.GetIngredientsAbility(ingredients);
                
                toReturn.SecondIngredient = ingredients[1];
                toReturn.ThirdIngredient = ingredients[2];
                toReturn.FourthIngredient = ingredients[3];

               

                return toReturn;
}
}
