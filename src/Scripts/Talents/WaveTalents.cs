/*
 * Defines one talent package with two rare and two epic talent types, showcasing the second rare
 * and the first epic entry. Each list property returns a fresh list on every access.
 */
using System;
using System.Collections.Generic;

public class WaveAbilityPackage : TalentPackage
{
    public override string ReferenceName => "Crushing Waters";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(HighTideTalent),
        typeof(BubblebloomFarmerTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(TorrentTalent),
        typeof(EbbAndFlowTalent),
    };
    public override Type ShowcaseTalentAType => typeof(BubblebloomFarmerTalent);
    public override Type ShowcaseTalentBType => typeof(TorrentTalent);

}
