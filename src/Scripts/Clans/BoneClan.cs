/*
 * Supplies this clan's reward pools: six rare, five epic and three legendary talent types and one
 * ability type. CriticalEdgeTalent, NapsackTalent and CriticalRushTalent also appear in
 * BloodClan's lists at the same tiers.
 */
using System;
using System.Collections.Generic;

public class BoneClan : Clan
{
    /// <summary>
    /// Static union of the tier lists below, in the same order; it is maintained separately, so
    /// edits to a tier list must be copied here.
    /// </summary>
    public static List<Type> AllRewardTypes => new List <Type>
    { 
        typeof(ResonanceTalent), typeof(CriticalEdgeTalent), typeof(RefractionTalent), typeof(FractureTalent), typeof(TruthSeekerTalent), typeof(NapsackTalent),
        typeof(FrozenShardTalent), typeof(CriticalRushTalent), typeof(FractalTalent), typeof(GrindsetTalent), typeof(ReconsileTalent),
        typeof(TheCountTalent), typeof(LuminosityTalent), typeof(RadianceTalent),
        typeof(SingularityAbility)
    };

    public override List<Type> RareTalentTypes => new List<Type>
    { 
         typeof(ResonanceTalent), typeof(CriticalEdgeTalent), typeof(RefractionTalent), typeof(FractureTalent), typeof(TruthSeekerTalent), typeof(NapsackTalent)
    };

    public override List<Type> EpicTalentTypes => new List<Type>
    { 
         typeof(FrozenShardTalent), typeof(CriticalRushTalent), typeof(FractalTalent), typeof(GrindsetTalent), typeof(ReconsileTalent)
    };

    public override List<Type> LegendaryTalentTypes => new List<Type>
    { 
         typeof(TheCountTalent), typeof(LuminosityTalent), typeof(RadianceTalent)
    };

    public override List<Type> AbilityTypes => new List <Type>
    { 
        typeof(SingularityAbility)
    };
}
