/*
 * Declares the "Burn Baby Burn" package through type lists: two rare talents, one epic talent and
 * one ability. A new list is built each time a list property is read, so a caller's edits never
 * reach later reads. Showcase A returns the MeteorAbility ability and showcase B the epic
 * DiscoInfernoTalent.
 */
using System;
using System.Collections.Generic;

public class BurningPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Burn Baby Burn";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(FlameOnTalent));
            list.Add(typeof(BlazeWandTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(DiscoInfernoTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(MeteorAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(MeteorAbility);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(DiscoInfernoTalent);
        }
    }
}
