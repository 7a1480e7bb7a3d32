/*
 * Gives the "Power Hungry" package its talent types: two rare talents, one epic talent and one
 * ability. Every getter builds a fresh list on each read, so callers may edit what they receive
 * without affecting later reads. Showcase A is the BlastNovaAbility ability and showcase B the
 * rare WomboComboTalent.
 */
using System;
using System.Collections.Generic;

public class PowerHungryPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Power Hungry";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(SpellThirstTalent));
            list.Add(typeof(WomboComboTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(UntamedKnowledgeTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(BlastNovaAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(BlastNovaAbility);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(WomboComboTalent);
        }
    }
}
