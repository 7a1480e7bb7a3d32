/*
 * Describes the "Outrageous" package by returning fixed lists: two rare talents, one epic talent
 * and one ability. Every list property builds a fresh list on each read, so changing a returned
 * list has no effect on later reads. Showcase A is one of the rare types, GemmedGloveTalent, and
 * showcase B the RefractiveMissileAbility ability.
 */
using System;
using System.Collections.Generic;

public class AbilityCritsPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Outrageous";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(GemmedGloveTalent));
            list.Add(typeof(InsightTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(PowerCreepTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(RefractiveMissileAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(GemmedGloveTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(RefractiveMissileAbility);
        }
    }
}
