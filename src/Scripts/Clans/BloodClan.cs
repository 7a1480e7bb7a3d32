/*
 * Supplies this clan's reward pools: six rare, five epic and three legendary talent types and one
 * ability type, from which Clan draws without repeating a type while a tier's pool lasts. Each
 * property builds a new list on every read.
 */
using System;
using System.Collections.Generic;

public class BloodClan : Clan
{
    /// <summary>
    /// Static union of the four tier lists below, in the same order; it is kept by hand, so a type
    /// added to or removed from a tier list must be changed here too.
    /// </summary>
    public static List<Type> AllRewardTypes => new List <Type>
    { 
        typeof(CriticalLeechTalent), typeof(CriticalEdgeTalent), typeof(MissionCriticalTalent), typeof(CriticalLenseTalent), typeof(CriticalPathTalent), typeof(NapsackTalent),
        typeof(CriticalConditionTalent), typeof(CriticalRushTalent), typeof(DopamineTalent), typeof(SerpentsCurseTalent), typeof(ToxicShardTalent),
        typeof(EdgeOfInfinityTalent), typeof(PhantomTalent), typeof(RuinTalent),
        typeof(MasterAssassinAbility)
    };

    public override List<Type> RareTalentTypes => new List <Type>
    { 
        typeof(CriticalLeechTalent), typeof(CriticalEdgeTalent), typeof(MissionCriticalTalent), typeof(CriticalLenseTalent), typeof(CriticalPathTalent), typeof(NapsackTalent)
    };

    public override List<Type> EpicTalentTypes => new List <Type>
    { 
        typeof(CriticalConditionTalent), typeof(CriticalRushTalent), typeof(DopamineTalent), typeof(SerpentsCurseTalent), typeof(ToxicShardTalent)
    };

    public override List<Type> LegendaryTalentTypes => new List <Type>
    { 
        typeof(EdgeOfInfinityTalent), typeof(PhantomTalent), typeof(RuinTalent)
    };

    public override List<Type> AbilityTypes => new List <Type>
    { 
        typeof(MasterAssassinAbility)
    };
}
