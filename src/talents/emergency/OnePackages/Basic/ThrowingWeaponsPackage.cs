/*
 * Provides the "Fastball" package's type lists: two rare talents, one epic talent and one ability.
 * A new list is built on every read, so a caller editing a returned list affects nothing else.
 * Showcase A returns the epic SpearsTalent and showcase B the ForgeAbility ability.
 */
using System;
using System.Collections.Generic;

public class ThrowingWeaponsPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Fastball";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ChainsawsTalent));
            list.Add(typeof(ArmouryTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(SpearsTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ForgeAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(SpearsTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(ForgeAbility);
        }
    }
}
