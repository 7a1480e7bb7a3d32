/*
 * Rare talent that, on equip, picks up to two abilities at random and gives each one an extra
 * maximum charge. It then refills their charges so the new cap applies at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static KeywordManager;

public class PowerCableTalent : Talent
{
    private const int RANDOM_ABILITY_CHARGES = 2;
    public override string ReferenceName
    {
        get
        {
            return "Power Cable";
        }
    }
    public override string Description
    {
        get
        {
            return "Give up to " + RANDOM_ABILITY_CHARGES + " random Abilities an additional Maximum Charge";
        }
    }
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), RANDOM_ABILITY_CHARGES);
    }

    public override void Equip()
    {
        // Sorting by a fresh random key for each ability shuffles the list.
        List<Ability> all_abilities = runManager.CharacterSheet.AbilityList.OrderBy(a => Random.value).ToList();
        // Example: with a single ability only that one is improved; with none the loop does
        // nothing.
        int abilities_to_improve = Mathf.Min(all_abilities.Count, RANDOM_ABILITY_CHARGES);
        for(int i = 0; i < abilities_to_improve; i++)
        {
            Ability ability = all_abilities[i];
            ability.AbilitySpecificChargesAddition += 1;
            ability.ResetCharges();
        }
    }
}
