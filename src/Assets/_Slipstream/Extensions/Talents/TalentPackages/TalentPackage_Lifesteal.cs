/*
 * Talent package with two rare talents, one epic talent and one ability, showcasing a rare talent
 * and the ability; localisation keys use 'Lifesteal'.
 */
using System;

public class LifestealPackage : TalentPackage
{
    public override string ReferenceName => "Appropriation";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(GraveCircumstancesTalent),
                typeof(LifeLinkTalent)
            };

            return list;
        }
    }

    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(ChangeOfHeartTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(SummonMonchAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(LifeLinkTalent);
    /// <summary>
    /// Icon lookup uses 'LifeLink' as a talent icon; 'SummonMonchAbility' gets a talent lookup on
    /// the full name, then the ability icon 'SummonMonch' if that returns null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(SummonMonchAbility);
}
