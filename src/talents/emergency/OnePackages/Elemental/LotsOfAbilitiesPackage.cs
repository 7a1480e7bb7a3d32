/*
 * Provides the "Encyclopaedia" package's type lists: two rare talents, one epic talent and one
 * ability. Each list getter creates a new list per read, so changing a returned list affects no
 * later read. Showcase A returns the rare RoyalFlushTalent and showcase B returns the epic
 * ScholarTalent.
 */
using System;
using System.Collections.Generic;

public class LotsOfAbilitiesPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Encyclopaedia";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(MysticKnowledgeTalent));
            list.Add(typeof(RoyalFlushTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ScholarTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(BacktrackAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(RoyalFlushTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(ScholarTalent);
        }
    }
}
