/*
 * Rare talent that adds 3 to the character sheet's BountyRequirementReduction on equip.
 * OnEnemyKilledTalent subtracts this from every bounty talent's base kill count, floored at
 * MinimumBountyRequirement.
 */
using UnityEngine;

public class InsideScoopTalent : Talent
{
    private const int NORMAL_MINIMUM_BOUNTY_REQUIREMENT = 5;
    private const int BOUNTY_REQUIREMENT_REDUCTION = 3;

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Inside Scoop";
        }
    }

    public override string Description
    {
        get
        {
            // Without a runManager the text falls back to 5 as the minimum; a 15-kill bounty then
            // reads as needing 12.
            return "All Bounty Talents require " + BOUNTY_REQUIREMENT_REDUCTION + " less kills to complete (down to a minimum of " + (runManager == null ? NORMAL_MINIMUM_BOUNTY_REQUIREMENT : runManager.CharacterSheet.MinimumBountyRequirement) + ")";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BOUNTY_REQUIREMENT_REDUCTION, (runManager == null ? NORMAL_MINIMUM_BOUNTY_REQUIREMENT : runManager.CharacterSheet.MinimumBountyRequirement));
    }

    public override void Equip()
    {
        runManager.CharacterSheet.BountyRequirementReduction += BOUNTY_REQUIREMENT_REDUCTION;
    }

    public override void Unequip()
    {
        
    }
}
