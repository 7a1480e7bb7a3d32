/*
 * Declares the talent package referenced as "Get Back Up" through fixed type lists: two rare
 * talents, one epic talent and one ability. Each list getter builds a new list on every read, so
 * editing a returned list changes nothing for later reads. Showcase A returns the ability type and
 * showcase B returns the epic talent type.
 */
using System;
using System.Collections.Generic;

public class GetBackUpPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Get Back Up";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(TranquilComboTalent));
            list.Add(typeof(RejuvinationTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(FleshPactAbility));
            return list;
        }
    }
    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(DefiantStanceTalent));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(FleshPactAbility);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(DefiantStanceTalent);
        }
    }
}
