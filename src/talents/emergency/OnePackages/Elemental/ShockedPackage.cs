/*
 * Describes the "Shock and Awe" package through fixed type lists: two rare talents, one epic
 * talent and one ability. Each list property constructs a new list on every read, so a caller may
 * alter a returned list without affecting later reads. Showcase A is the rare LightningWandTalent
 * and showcase B the LightningNovaAbility ability.
 */
using System;
using System.Collections.Generic;

public class ShockedPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Shock and Awe";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(LightningWandTalent));
            list.Add(typeof(SurpriseFactorTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(HighVoltageTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(LightningNovaAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(LightningWandTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(LightningNovaAbility);
        }
    }
}
