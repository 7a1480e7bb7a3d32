/*
 * Defines one talent package with two rare and two epic talent types, showcasing the first rare
 * and the second epic entry. Each access to a list property builds a new list.
 */
using System;
using System.Collections.Generic;

public class BountiesPackage : TalentPackage
{
    public override string ReferenceName => "Forbidden Harvest";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(InsideScoopTalent),
        typeof(SavageBountyTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(BoughtOutTalent),
        typeof(BountifulBountyTalent),
    };
    public override Type ShowcaseTalentAType => typeof(InsideScoopTalent);
    public override Type ShowcaseTalentBType => typeof(BountifulBountyTalent);

}
