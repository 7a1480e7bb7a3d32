/*
 * Talent package with two rare talents, one epic talent and one ability; localisation keys use
 * 'BanditCrit', e.g. 'TalentPackage-BanditCrit-Description'.
 */
using System;
using System.Collections.Generic;

public class BanditCritPackage : TalentPackage
{
    public override string ReferenceName => "Agile Investment";
    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type> {
                typeof(LethalSpreeTalent),
                typeof(SharpRoundsTalent)
            };
            return list;
        }
    }
    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type> {
                typeof(HoleInOneTalent)
            };
            return list;
        }
    }
    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>() {
                typeof(EclipseAbility)
            };
            return list;
        }
    }

    /// <summary>
    /// Showcase A is the ability here: the talent lookup on 'EclipseAbility' runs first, then the
    /// ability icon 'Eclipse' if that returns null.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(EclipseAbility);
    public override Type ShowcaseTalentBType => typeof(HoleInOneTalent);
}
