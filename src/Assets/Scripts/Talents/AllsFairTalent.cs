/*
 * Rare talent that raises the proc chance of helper-death (Sacrifice) talents. Equip adds 0.02 to
 * a shared CharacterSheet value that HelperDeathTalent.ProcChance adds to each base chance. A 0.05
 * base therefore becomes 0.07.
 */
using UnityEngine;

public class AllsFairTalent : Talent
{
    private const float INCREASED_PROC_CHANCE = 0.02f;

    public override string ReferenceName
    {
        get
        {
            return "All's Fair";
        }
    }

    public override string Description
    {
        get
        {
            // 100f * 0.02 gives 2, so the text reads as a 2% bonus.
            return "Your Sacrifice Talents have an additional " + (100f * INCREASED_PROC_CHANCE) + "% chance to activate";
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
        string output = string.Format(base.GetLocalizedDescription(), 100f * INCREASED_PROC_CHANCE);
        return output;
    }

    public override void Equip()
    {
        // This is additive, so equipping it twice adds 0.04.
        runManager.CharacterSheet.SacrificeTalentProcChanceIncrease += INCREASED_PROC_CHANCE;
    }
}
