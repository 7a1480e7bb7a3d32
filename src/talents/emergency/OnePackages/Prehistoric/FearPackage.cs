/*
 * Supplies the "Horror" package's type lists: two rare talents, one epic talent and one ability.
 * Every read of a list property builds a new list, so edits to a returned list stay with that
 * caller. Showcase A returns the epic CullTheWeakTalent and showcase B returns the
 * IntimidatingStrikeAbility ability.
 */
using System;
using System.Collections.Generic;

public class FearPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Horror";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(StartleTalent));
            list.Add(typeof(ScythesTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(CullTheWeakTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(IntimidatingStrikeAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(CullTheWeakTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(IntimidatingStrikeAbility);
        }
    }
}
