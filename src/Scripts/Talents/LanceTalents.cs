/*
 * Defines one talent package with two rare and two epic talent types and showcases the second
 * entry of each tier. Its list properties return a fresh list on every access.
 */
using System;
using System.Collections.Generic;

public class LanceAbilityPackage : TalentPackage
{
    public override string ReferenceName => "Pierce the Sky";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(DeepRootsTalent),
        typeof(BloodthistleFarmerTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(HazeTalent),
        typeof(ThistleWhistleTalent)
    };
    public override Type ShowcaseTalentAType => typeof(BloodthistleFarmerTalent);
    public override Type ShowcaseTalentBType => typeof(ThistleWhistleTalent);

}
