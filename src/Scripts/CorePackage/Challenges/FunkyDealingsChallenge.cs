/*
 * Turns the Alchemist's abilities into a potion deck. The player starts with five Mageleaf
 * recipes, and during each night a repeating timed event draws a random undrawn recipe and grants
 * it as a one-charge ability. Recipes reported by the run manager join the full deck. The undrawn
 * pile is refilled from it when a night starts, and every ability is removed when a night
 * completes. Loadout setup builds the deck, hooks events, prunes four talents from the pools and
 * starts the draw timer; run setup hooks the level events and gives one of each of four herbs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FunkyDealingsChallenge : ChallengeData
{
    private const int STARTING_INGREDIENTS = 1;

    public override string ClassReference { get { return "AlchemistClass"; } }
    public override string IconReference { get { return "FullHouse"; } }
    public override string SkinReference { get { return typeof(DealerSkin).ToString(); } }

    public override int MasteryCompletionRequirement { get { return 15; } }

    private GameEventsManager gameEventsManager;
    private List<List<HerbType>> potionDeck = new List<List<HerbType>>();
    private List<List<HerbType>> remainingPotionDeck = new List<List<HerbType>>(); // potions we have yet to draw this night
    public int ENERGY_BOLT_COUNT = 5;
    public float BASE_TIME_BETWEEN_DRAWS = 5;

    protected override List<string> GetNeutralLines()
    {
        List<string> lines = base.GetNeutralLines();

        // Formats the second neutral line, so NeutDesc0 and NeutDesc1 must both exist.
        lines[1] = string.Format(lines[1], BASE_TIME_BETWEEN_DRAWS);

        return lines;
    }

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();

        lines[0] = string.Format(lines[0], ENERGY_BOLT_COUNT);
        lines[1] = string.Format(lines[1], STARTING_INGREDIENTS);

        return lines;
    }

    public override string ChallengeDescription
    {
        get
        {
            // With no run manager fetched yet, neither Apply method has run on this instance, so
            // any deck contents it holds are cleared before display.
            if (runManager == null)
            {
                potionDeck.Clear();
                remainingPotionDeck.Clear();
            }

            if (potionDeck.Count <= 0)
            {
                return base.ChallengeDescription;
            }

            // A non-empty deck replaces the whole description with a list of potion names and
            // counts, such as "- [name] x5" for the five starting recipes.
            Dictionary<string, int> name_to_count_dict = GetPotionAbilityList();

            string ingredient_list_description = "Deck List: \n\n";
            foreach (KeyValuePair<string, int> pair in name_to_count_dict)
            {
                ingredient_list_description += "- [" + pair.Key + "] x" + pair.Value.ToString() + "\n";
            }

            return ingredient_list_description;
        }
    }

    public Dictionary<string, int> GetPotionAbilityList()
    {
        Dictionary<string, int> counts = new Dictionary<string, int>();
        for (int i = 0; i < potionDeck.Count; i++)
        {
            // Recipes are tallied by the display name of the ability they produce, so different
            // recipes yielding the same ability name share one count.
            string potion_name = GetAbilityForRecipe(potionDeck[i]).DisplayName;
            if (counts.ContainsKey(potion_name))
            {
                counts[potion_name]++;
            }
            else
            {
                counts.Add(potion_name, 1);
            }
        }

        return counts;
    }

    private float timebetweenDraws
    {
        get
        {
            // Scaled by the cooldown ratio each time a draw is scheduled, e.g. a ratio of 0.8
            // gives 4 seconds between draws.
            return BASE_TIME_BETWEEN_DRAWS * runManager.CharacterSheet.AbilityCooldownRatio;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        for (int i = 0; i < ENERGY_BOLT_COUNT; i++)
        {
            potionDeck.Add(new List<HerbType> { HerbType.Mageleaf });
        }
        // ToList makes a separate list, so removing drawn recipes leaves the full deck intact.
        remainingPotionDeck = potionDeck.ToList();

        talentManager.DefaultTalentTypeOverride = typeof(AbilityPowerUpTalent);
        runManager.OnAbilityGained.AddListener(OnAbilityGained);
        runManager.OnPotionRecipeAddedToDeck.AddListener(OnPotionRecipeAddedToDeck);
        runManager.CharacterSheet.IsUsingPotionDeck = true;

        gameEventsManager = Manager.Get<GameEventsManager>();
        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(AbundanceTalent));
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(ThreeOfAKindTalent));
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(ReplenishTalent));
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(KingSizeTalent));

        CreateTimedEventForDraw();
    }

    private void OnPotionRecipeAddedToDeck(List<HerbType> potion_recipe)
    {
        potionDeck.Add(potion_recipe);
    }

    private void CreateTimedEventForDraw()
    {
        gameEventsManager.AddTimedEvent(timebetweenDraws).OnTimedEventEnded.AddListener(OnDrawEventComplete);
    }

    private void OnDrawEventComplete(TimedEvent timed_event)
    {
        // Reschedules before any early return, so the draw timer keeps running through days and
        // full ability bars.
        CreateTimedEventForDraw();

        if (levelManager.CurrentLevelPhase != LevelPhase.NightInProgress)
        {
            return;
        }

        if (!runManager.CanGainMoreAbilities)
        {
            return;
        }

        if (remainingPotionDeck.Count == 0)
        {
            return;
        }

        // Unity's integer Random.Range excludes the upper bound, so the index is always valid for
        // the non-empty pile.
        List<HerbType> recipe = remainingPotionDeck[Random.Range(0, remainingPotionDeck.Count)];
        Ability ability = GetAbilityForRecipe(recipe);

        runManager.AddAbility(ability);

        // Lists compare by reference, so this removes the drawn recipe itself even when other
        // recipes hold the same herbs.
        remainingPotionDeck.Remove(recipe);
    }

    private Ability GetAbilityForRecipe(List<HerbType> recipe)
    {
        // The ability type comes from the whole recipe, then herbs two to four are copied onto it
        // by position; a one-herb recipe sets no extra ingredients.
        Ability ability = PotionCraftingPanel.GetIngredientsAbility(recipe);
        if (recipe.Count > 1)
        {
            ability.SecondIngredient = recipe[1];
        }
        if (recipe.Count > 2)
        {
            ability.ThirdIngredient = recipe[2];
        }
        if (recipe.Count > 3)
        {
            ability.FourthIngredient = recipe[3];
        }

        return ability;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        levelManager.OnNightComplete.AddListener(OnNightComplete);

        Herbs herbs = runManager.PlayerInstance.Resource as Herbs;
        herbs.ChangeHerbCount(HerbType.Bloodthistle, 1, true);
        herbs.ChangeHerbCount(HerbType.Mageleaf, 1, true);
        herbs.ChangeHerbCount(HerbType.Cinderoot, 1, true);
        herbs.ChangeHerbCount(HerbType.Bubblebloom, 1, true);
    }

    private void OnAbilityGained(Ability ability)
    {
        // Every ability gained in this challenge is limited to one charge.
        ability.OverrideCharges(1);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        switch (level_phase)
        {
            case LevelPhase.NightInProgress:
                // Refilling at night start makes every deck recipe drawable once per night.
                remainingPotionDeck = potionDeck.ToList();
                break;
        } // end switch
    }

    private void OnNightComplete()
    {
        // Remove all powers at night end
        for (int i = runManager.CharacterSheet.AbilityList.Count - 1; i >= 0; i--)
        {
            runManager.RemoveAbility(runManager.CharacterSheet.AbilityList[i]);
        }
    }
}
