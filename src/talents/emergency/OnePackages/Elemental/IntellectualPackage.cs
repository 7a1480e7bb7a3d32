/*
 * Defines the "Grind 'em up" package as fixed type lists: two rare talents, one epic talent and
 * one ability. A new list is built on every property read, so a caller may modify the result
 * without affecting what later reads return. Showcase A is the epic BurningAmbitionTalent and
 * showcase B the ConjureWeaponAbility ability.
 */
using System;
using System.Collections.Generic;

public class IntellectualPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Grind 'em up";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(CompoundInterestTalent));
            list.Add(typeof(AgileKnowledgeTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(BurningAmbitionTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ConjureWeaponAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(BurningAmbitionTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(ConjureWeaponAbility);
        }
    }
}
