/*
 * Halves ability costs while equipped: Equip writes 0.5 into the character sheet's
 * AbilityCostRatio and Unequip writes 1 back, leaving the cost calculation itself to whatever
 * reads that ratio.
 */
using UnityEngine;


public class AvericeTalent : Talent
{
    const float ABILITY_COST_RATIO = 0.5f;

    public override string ReferenceName => "Avarice";
    public override string Description => "The cost of your Abilities is halved (down to a minimum of 5 Magic Points)";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.CharacterSheet.AbilityCostRatio = ABILITY_COST_RATIO;
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.AbilityCostRatio = 1f;
    }
}
