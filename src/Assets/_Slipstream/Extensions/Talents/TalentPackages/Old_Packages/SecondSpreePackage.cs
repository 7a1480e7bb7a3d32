/*
 * Talent package with two rare talents, one epic talent and one ability; the showcases are
 * declared before the lists, which changes nothing since each member is an independent override.
 */
using System;
using System.Collections.Generic;

public class SecondSpreePackage : TalentPackage
{
    public override string ReferenceName => "Ghoulslinger";

    /// <summary>
    /// Both showcases appear in the package's own lists; their icons resolve as the talent icon
    /// 'SpectralTrigger' and, after a null talent lookup, the ability icon 'LunarSpiral'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(SpectralTriggerTalent);
    public override Type ShowcaseTalentBType => typeof(LunarSpiralAbility);

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>() {
                typeof(LunarSpiralAbility)
            };

            return list;
        }
    }
    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>() {
                 typeof(SpectralTriggerTalent),
                 typeof(BansheeTalent)
             };

            return list;
        }
    }
    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>() {
                typeof(WraithflareTalent)
            };

            return list;
        }
    }
}
