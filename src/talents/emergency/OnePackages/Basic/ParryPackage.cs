/*
 * Lists the talent types of the "Deflection" package: two rare talents, one epic and one ability.
 * Each getter returns a freshly built list, so a caller can change it without affecting any later
 * read. Showcase A is one of the rare types, RuthlessnessTalent, and showcase B is the
 * ElectricHookAbility ability.
 */
using System;
using System.Collections.Generic;

public class ParryPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Deflection";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(VibraniumTalent));
            list.Add(typeof(RuthlessnessTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(TurtleStanceTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ElectricHookAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(RuthlessnessTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(ElectricHookAbility);
        }
    }
}
