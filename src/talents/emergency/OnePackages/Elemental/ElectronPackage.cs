/*
 * Supplies the type lists of "The Nucleus" package: two rare talents, one epic talent and one
 * ability. Each getter constructs a new list on every read, so a returned list may be changed
 * without affecting later reads. Showcase A is the rare CrystalOrbTalent and showcase B the
 * AtomizeAbility ability.
 */
using System;
using System.Collections.Generic;

public class ElectronPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "The Nucleus";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ToxicOrbTalent));
            list.Add(typeof(CrystalOrbTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(EarthenOrbsTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(AtomizeAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(CrystalOrbTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(AtomizeAbility);
        }
    }
}
