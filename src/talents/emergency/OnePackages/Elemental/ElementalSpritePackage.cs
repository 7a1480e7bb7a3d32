/*
 * Lists the talent types of the "In Your Element" package: two rare talents, one epic talent and
 * one ability. Each list getter returns a freshly built list, so a caller can edit it without
 * changing any later read. Showcase A is the rare EtherealCallingTalent and showcase B is the
 * AwakeningAbility ability.
 */
using System;
using System.Collections.Generic;

public class ElementalSpritePackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "In Your Element";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(EtherealCallingTalent));
            list.Add(typeof(AllignmentTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(GeomancyTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(AwakeningAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(EtherealCallingTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(AwakeningAbility);
        }
    }
}
