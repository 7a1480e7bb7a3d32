/*
 * Talent package with two rare talents, one epic talent and one ability; both showcases are
 * talents, so DepositAbility gets no showcase icon.
 */
using System;

public class SpreePackage : TalentPackage
{
    public override string ReferenceName => "Serial Spender";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(ClubCardTalent),
                typeof(SpendingSpreeTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(PanicBuyTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(DepositAbility)
            };
            return list;
        }
    }

    /// <summary>
    /// Both icons come from the talent lookup, as 'ClubCard' and 'PanicBuy'; the ability fallback
    /// runs only if that lookup returns null.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(ClubCardTalent);
    public override Type ShowcaseTalentBType => typeof(PanicBuyTalent);
}
