/*
 * Talent package offering two rare and two epic talent types; AbilityTypes is not overridden, so
 * it yields the base's empty list, and localisation keys use 'AllNet' from the class name, not
 * 'Skill Issue'.
 */
using System;

public class AllNetPackage : TalentPackage
{
    public override string ReferenceName => "Skill Issue";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(SkillCapTalent),
                typeof(LuckyComboTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(AllPlannedTalent),
                typeof(PureBrillianceTalent),
            };
            return list;
        }
    }

    /// <summary>
    /// Icon lookup strips 'Talent' and asks for the talent icon 'SkillCap'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(SkillCapTalent);
    public override Type ShowcaseTalentBType => typeof(PureBrillianceTalent);
}
