/*
 * Listens for abilities gained during the run and records each one's recipe in craftedRecipies.
 * The first ability gained when none was held at apply time grants nothing; every later gain adds
 * two random common talents through the character class, passing a list holding AlchemyTalent's
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MythicAlchemistRelic : MythicRelic
{
    private const int RANDOM_COMMONS_TO_GAIN = 2;

    private bool startingAbilityAdded = false;

    private List<List<HerbType>> craftedRecipies = new List<List<HerbType>>();

    public override string PositiveDescription => string.Format(base.PositiveDescription, RANDOM_COMMONS_TO_GAIN);


    protected override void Apply()
    {
        base.Apply();
        // An ability already held is counted as the starting one, so every later gain triggers the
        // reward.
        if (runManager.CharacterSheet.AbilityList.Count > 0)
        {
            startingAbilityAdded = true;
        }

        runManager.OnAbilityGained.AddListener(OnAbilityGained);
    }

    private void OnAbilityGained(Ability ability)
    {
        craftedRecipies.Add(ability.GetRecipe());

        // This branch treats the first gain as the starting ability and skips the reward for it.
        if (!startingAbilityAdded)
        {
            startingAbilityAdded = true;
            return;
        }

        runManager.CharacterClass.AddRandomCommonTalents(RANDOM_COMMONS_TO_GAIN, new List<Type>{ typeof(AlchemyTalent)});
    }
}
