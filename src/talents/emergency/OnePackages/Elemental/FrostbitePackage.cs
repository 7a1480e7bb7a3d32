/*
 * Returns the type lists for the "Cold As Ice" package: two rare talents, one epic talent and one
 * ability. Every read of a list property creates a new list, so edits a caller makes stay local to
 * that list. Showcase A names the rare CrystalWandTalent and showcase B the IciclesAbility
 * ability.
 */
using System;
using System.Collections.Generic;

public class FrostbitePackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Cold As Ice";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(CrystalWandTalent));
            list.Add(typeof(ShatterTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(WintersChillTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(IciclesAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(CrystalWandTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(IciclesAbility);
        }
    }
}
