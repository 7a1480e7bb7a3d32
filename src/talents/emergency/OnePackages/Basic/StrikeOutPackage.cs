/*
 * Defines the "Strike Out" package as fixed type lists: two rare talents, one epic talent and one
 * ability. Each property read builds a new list, so a caller may alter the result without changing
 * what later reads return. Showcase A is the epic RelentlessTalent and showcase B the
 * BlazingStrikeAbility ability.
 */
using System;
using System.Collections.Generic;

public class StrikeOutPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "Strike Out";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(VictoryPoseTalent));
            list.Add(typeof(EnchantedWeaponTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(RelentlessTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(BlazingStrikeAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(RelentlessTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(BlazingStrikeAbility);
        }
    }
}
