/*
 * Supplies this clan's reward pools: six rare, five epic and three legendary talent types and one
 * ability type. ResonanceTalent is also a rare entry in BoneClan, so both clans can offer it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SpiritClan : Clan
{
    /// <summary>
    /// Static union of the tier lists below, in the same order; it is kept separately, so changes
    /// to a tier list must be mirrored here.
    /// </summary>
    public static List<Type> AllRewardTypes => new List<Type>
    { 
        typeof(ResonanceTalent), typeof(WellConnectedTalent), typeof(VitalityTalent), typeof(HarmonyTalent), typeof(BlessingTalent), typeof(EpiphanyTalent),
        typeof(SpiritOfAdventureTalent), typeof(SoulExchangeTalent), typeof(UnionTalent), typeof(BoonTalent), typeof(SpiritOfWisdomTalent),
        typeof(ThirdEyeTalent), typeof(SpiritAnimalTalent), typeof(DreamwalkerTalent),
        typeof(JarOfSoulsAbility)
    };

    public override List<Type> RareTalentTypes => new List<Type>
    { 
         typeof(ResonanceTalent), typeof(WellConnectedTalent), typeof(VitalityTalent), typeof(HarmonyTalent), typeof(BlessingTalent), typeof(EpiphanyTalent)
    };

    public override List<Type> EpicTalentTypes => new List<Type>
    { 
         typeof(SpiritOfAdventureTalent), typeof(SoulExchangeTalent), typeof(UnionTalent), typeof(BoonTalent), typeof(SpiritOfWisdomTalent)
    };

    public override List<Type> LegendaryTalentTypes => new List<Type>
    { 
         typeof(ThirdEyeTalent), typeof(SpiritAnimalTalent), typeof(DreamwalkerTalent)
    };

    public override List<Type> AbilityTypes => new List <Type>
    { 
        typeof(JarOfSoulsAbility)
    };
}
