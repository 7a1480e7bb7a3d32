/*
 * Gives the "Critical Mass" package its talent types: two rare talents, one epic and one ability.
 * Each list getter creates a new list per read, so callers may modify what they receive without
 * affecting later reads. Showcase A is the rare BrutalityTalent and showcase B is the epic
 * TigerStanceTalent.
 */
using System;
using System.Collections.Generic;

public class WarriorCritPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Critical Mass";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(OnPointTalent));
            list.Add(typeof(BrutalityTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(TigerStanceTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(PrecisionUnleashedAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(BrutalityTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(TigerStanceTalent);
        }
    }
}
