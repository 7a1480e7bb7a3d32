/*
 * Talent package with two rare talents, one epic talent and one ability; localisation keys use
 * 'RestInPieces', drawn from the class name rather than the spaced ReferenceName.
 */
using System;

public class RestInPiecesPackage : TalentPackage
{
    public override string ReferenceName => "Rest In Pieces";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(HallowedGroundTalent),
                typeof(CursedKnowledgeTalent)
            };
            return list;
        }
    }

    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(PrematureBurialTalent)
            };
            return list;
        }
    }

    /// <summary>
    /// Overrides the empty base default with a single ability.
    /// </summary>
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(ShudderAbility)
            };
            return list;
        }
    }

    /// <summary>
    /// Icons resolve as the talent icon 'GraveyardShift' and, after a null talent lookup on
    /// 'ShudderAbility', the ability icon 'Shudder'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(GraveyardShiftTalent);
    public override Type ShowcaseTalentBType => typeof(ShudderAbility);
}
