/*
 * Talent package with two rare talents, one epic talent and one ability; every getter returns a
 * newly built list, so two reads of RareTalentTypes give equal but separate lists.
 */
using System;

public class LuckPackage : TalentPackage
{
    public override string ReferenceName => "Charming";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(FortunateSpreeTalent),
                typeof(TarotCardTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(HelpingHandsTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<System.Type>() {
                typeof(RollTheBonesAbility)
            };
            return list;
        }
    }

    /// <summary>
    /// Icons resolve as the talent icon 'FortunateSpree' and, when the talent lookup on
    /// 'RollTheBonesAbility' gives null, the ability icon 'RollTheBones'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(FortunateSpreeTalent);
    public override Type ShowcaseTalentBType => typeof(RollTheBonesAbility);
}
