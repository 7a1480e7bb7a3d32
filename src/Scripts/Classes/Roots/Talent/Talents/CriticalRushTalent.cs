/*
 * On equip, lowers the character sheet's requirement ratio for talents that count critical hits by
 * 0.25, shown to the player as 25%.
 */
using UnityEngine;

public class CriticalRushTalent : Talent
{
    private const float CRITICAL_STRIKE_TALENT_REQUIREMENT_REDUCTION = 0.25f;

    public override string ReferenceName
    {
        get
        {
            return "Critical Rush";
        }
    }

    public override string Description
    {
        get
        {
            return "All Talents that require Critical Strikes to Activate have their requirement reduced by " + 25f.ToString() + "%";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 25f);
    }

    public override void Equip()
    {
        // Applied once per equip; nothing in this class adds the 0.25 back.
        this.runManager.CharacterSheet.CritCountTalentRequirementRatio -= 0.25f;
    }
}
