/*
 * Describes the "Back and Forth" package by returning type lists: two rare talents, one epic
 * talent and one ability. A fresh list is built on every property read, so a caller may modify the
 * result without affecting later reads. Showcase A is the ability, GaleStrikeAbility, and showcase
 * B is the epic ThrownAroundTalent.
 */
using System;
using System.Collections.Generic;

public class KnockbackPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Back and Forth";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(BluntComboTalent));
            list.Add(typeof(HammersTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ThrownAroundTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(GaleStrikeAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(GaleStrikeAbility);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(ThrownAroundTalent);
        }
    }
}
