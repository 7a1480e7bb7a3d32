/*
 * Talent package with two rare and two epic talent types and no abilities, since AbilityTypes
 * keeps the base's empty list; localisation keys use 'Rounds', not 'Kitchen Sink'.
 */
using System;

public class RoundsPackage : TalentPackage
{
    public override string ReferenceName => "Kitchen Sink";


    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(RoundRobinTalent),
                typeof(ExplosiveRoundsTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(GunsBlazingTalent),
                typeof(GooeyRoundsTalent),
            };
            return list;
        }
    }

    /// <summary>
    /// One showcase is drawn from the rare list, the other from the epic list.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(ExplosiveRoundsTalent);
    public override Type ShowcaseTalentBType => typeof(GooeyRoundsTalent);
}
