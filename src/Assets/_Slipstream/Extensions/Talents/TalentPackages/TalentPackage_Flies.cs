/*
 * Talent package with two rare talents, one epic talent and one ability, whose showcases are one
 * rare talent and the epic talent; localisation keys use 'Flies'.
 */
using System;

public class FliesPackage : TalentPackage
{
    public override string ReferenceName => "Rotten";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(HornetsTalent),
                typeof(ContagionTalent)
            };
            return list;
        }
    }

    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(PlagueTalent)
            };
            return list;
        }
    }
    /// <summary>
    /// SummonQueenAbility is listed but not showcased, so no icon lookup for it runs in this class.
    /// </summary>
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(SummonQueenAbility)
            };
            return list;
        }
    }

    /// <summary>
    /// Icons resolve as the talent icons 'Hornets' and 'Plague'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(HornetsTalent);
    public override Type ShowcaseTalentBType => typeof(PlagueTalent);
}
