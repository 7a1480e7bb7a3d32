/*
 * Returns the type lists for the "Irritable" package: two rare talents, one epic talent and one
 * ability. Every read of a list property builds a new list, so edits to a returned list stay with
 * that caller. Showcase A names the epic AbandonTalent and showcase B the
 * RecklessnessUnleashedAbility ability.
 */
using System;
using System.Collections.Generic;

public class RagePackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Irritable";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(UnboundPowerTalent));
            list.Add(typeof(FlailsTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(AbandonTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(RecklessnessUnleashedAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(AbandonTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(RecklessnessUnleashedAbility);
        }
    }
}
