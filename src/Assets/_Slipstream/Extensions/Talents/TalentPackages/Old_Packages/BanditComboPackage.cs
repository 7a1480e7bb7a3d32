/*
 * Talent package with two rare and two epic talent types and no ability override, so AbilityTypes
 * stays the base's empty list; both showcases are epic talents.
 */
using System;
using System.Collections.Generic;

public class BanditComboPackage : TalentPackage
{
    public override string ReferenceName => "Last Whisper";

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type> {
                typeof(RecklessSpreeTalent),
                typeof(DeadShotTalent)
            };
            return list;
        }
    }
    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type> {
                typeof(GhastlyShotTalent),
                typeof(FirstStrikeTalent)
            };
            return list;
        }
    }

    /// <summary>
    /// Icons resolve as the talent icons 'FirstStrike' and 'GhastlyShot'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(FirstStrikeTalent);
    public override Type ShowcaseTalentBType => typeof(GhastlyShotTalent);
}
