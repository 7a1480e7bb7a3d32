/*
 * Defines one talent package with two rare and two epic talent types and showcases the second
 * entry of each tier. Its list properties return a fresh list on each access.
 */
using System;
using System.Collections.Generic;

public class BoltAbilityPackage : TalentPackage
{
    public override string ReferenceName => "Spray and Prey";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(PinPointTalent),
        typeof(MageleafFarmerTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(TimeWarpTalent),
        typeof(RepetitiveTalent)
    };
    public override Type ShowcaseTalentAType => typeof(MageleafFarmerTalent);
    public override Type ShowcaseTalentBType => typeof(RepetitiveTalent);

}
