/*
 * Defines one talent package with two rare and two epic talent types and showcases the second
 * entry of each tier. Its list properties return a fresh list on each access.
 */
using System;
using System.Collections.Generic;

public class NovaAbilityPackage : TalentPackage
{
    public override string ReferenceName => "Boom!";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(TopPrizeTalent),
        typeof(CinderootFarmerTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(ShowOffTalent),
        typeof(NuclearOptionTalent)
    };
    public override Type ShowcaseTalentAType => typeof(CinderootFarmerTalent);
    public override Type ShowcaseTalentBType => typeof(NuclearOptionTalent);

}
