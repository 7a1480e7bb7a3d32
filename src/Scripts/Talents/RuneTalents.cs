/*
 * Defines one talent package with two rare and two epic talent types, showcasing the first rare
 * and the second epic entry. Each access to a list property builds a new list.
 */
using System;
using System.Collections.Generic;

public class RunesPackage : TalentPackage
{
    public override string ReferenceName => "Rock and Stone";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(CorruptedSigilTalent),
        typeof(ComprehensionTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(ArchaeologistTalent),
        typeof(UnknownSigilTalent),
    };
    public override Type ShowcaseTalentAType => typeof(CorruptedSigilTalent);
    public override Type ShowcaseTalentBType => typeof(UnknownSigilTalent);

}
