/*
 * Defines a clan that starts inactive and offers four rare, three epic and one legendary talent
 * type, plus one ability type, for the reward draws made by Clan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArchivistClan : Clan
{
    public override bool ActiveByDefault => false;

    public override List<Type> RareTalentTypes => new List<Type>{ typeof(LightReadingTalent), typeof(PeripheryTalent), typeof(SuperReputationUpTalent), typeof(IntuitionTalent) };

    public override List<Type> EpicTalentTypes => new List<Type>{ typeof(BrainPowerTalent), typeof(TallTaleTalent), typeof(PrestigePayoutTalent) };

    public override List<Type> LegendaryTalentTypes => new List<Type> { typeof(EsteemTalent) };

    public override List<Type> AbilityTypes => new List<Type> { typeof(VictoryAbility)};
}
