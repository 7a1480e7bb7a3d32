/*
 * Core talent with no effect. Without a run manager it reports itself as locked until class level
 * LevelRequirement is reached, and inside a run it reads as a blank talent; Equip and Unequip do
 * nothing.
 */
using UnityEngine;

[Category("Core")]
public class BlankTalent : Talent
{
    public int LevelRequirement;

    public override TalentRarity Rarity => TalentRarity.Common;

    public override string ReferenceName
    {
        get
        {
            if(runManager == null)
            {
                return "Locked";
            }

            return "Blank Talent";
        }
    }

    public override string Description
    { 
        get
        {
            if(runManager == null)
            {
                return "Reach Class Level " + LevelRequirement + " to unlock this Core Talent";
            }

            return "This talent does nothing";
        }
    }

    protected override string GetLocalizedDescription()
    {
        // LevelRequirement fills the localized template's first slot.
        return string.Format(base.GetLocalizedDescription(), LevelRequirement);
    }

    public override void Equip()
    {
        
    }

    public override void Unequip()
    {
        
    }
}
