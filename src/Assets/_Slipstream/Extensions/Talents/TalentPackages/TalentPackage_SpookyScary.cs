/*
 * Talent package with two rare talents, one epic talent and one ability, showcasing a rare talent
 * and the ability; localisation keys use 'SpookyScary'.
 */
using System;

public class SpookyScaryPackage : TalentPackage
{
    public override string ReferenceName => "Spooky Scary";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(GrimSacrificeTalent),
                typeof(FiendishBodyguardsTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(CalciumTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(SummonSkelebobAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(GrimSacrificeTalent);
    /// <summary>
    /// 'SummonSkelebobAbility' is first tried as a talent icon under its full name, then as the
    /// ability icon 'SummonSkelebob' when that returns null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(SummonSkelebobAbility);
}
