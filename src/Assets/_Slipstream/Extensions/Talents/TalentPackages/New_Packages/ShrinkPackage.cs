/*
 * Talent package with two rare talents, one epic talent and one ability; its localisation keys use
 * 'Shrink', taken from the class name, giving keys such as 'TalentPackage-Shrink-Name'.
 */
using System;

public class ShrinkPackage : TalentPackage
{
    public override string ReferenceName => "Straight Through";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(SpectralQuiverTalent),
                typeof(TrickShotTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(HoleInOneTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(VortechTrapAbility)
            };
            return list;
        }
    }
    /// <summary>
    /// HoleInOneTalent is also in BanditCritPackage's epic list and is its showcase B, so both
    /// packages resolve the same talent icon 'HoleInOne'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(HoleInOneTalent);
    public override Type ShowcaseTalentBType => typeof(VortechTrapAbility);
}
