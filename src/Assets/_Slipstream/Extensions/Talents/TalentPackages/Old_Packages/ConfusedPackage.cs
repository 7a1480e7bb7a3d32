/*
 * Talent package with two rare talents, one epic talent and one ability, showcasing its epic
 * talent and its ability; ID is the type's name, 'ConfusedPackage', since the class has no
 * namespace.
 */
using System;

public class ConfusedPackage : TalentPackage
{
    public override string ReferenceName => "Bewildered";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(PickPocketTalent),
                typeof(ConcussionTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(AssassinationTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(SmokeBombAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(AssassinationTalent);
    /// <summary>
    /// The talent lookup on 'SmokeBombAbility' removes nothing, so the ability icon 'SmokeBomb' is
    /// used only when that lookup gives null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(SmokeBombAbility);
}
