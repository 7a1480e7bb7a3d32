/*
 * Supplies the "In Charge" package's talent types: two rare talents, one epic and one ability.
 * Every list getter constructs a new list on each read, so changes a caller makes to a returned
 * list are not seen by later reads. Showcase A returns the epic MegalophobiaTalent and showcase B
 * the BulkUnleashedAbility ability.
 */
using System;
using System.Collections.Generic;

public class LargePackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "In Charge";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ColossalComboTalent));
            list.Add(typeof(OnslaughtTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(MegalophobiaTalent));
            return list;
        }
    }

    public override List<Type> AbilityTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(BulkUnleashedAbility));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(MegalophobiaTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(BulkUnleashedAbility);
        }
    }
}
