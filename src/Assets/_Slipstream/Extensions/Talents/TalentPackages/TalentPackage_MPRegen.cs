/*
 * Talent package with two rare talents, one epic talent and one ability; localisation keys use
 * 'MPRegen', e.g. 'TalentPackage-MPRegen-Name'.
 */
using System;

public class MPRegenPackage : TalentPackage
{
    public override string ReferenceName => "Refreshments";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(OverclockTalent),
                typeof(OverflowTalent)
            };
            return list;
        }
    }

    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(BookOfSoulsTalent)
            };
            return list;
        }
    }

    /// <summary>
    /// Each read builds a new one-item list, so changes a caller makes to it are not seen on the
    /// next read.
    /// </summary>
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(GrimoireAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(OverclockTalent);
    /// <summary>
    /// The ability icon 'Grimoire' is used only after the talent lookup on 'GrimoireAbility'
    /// returns null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(GrimoireAbility);
}
