/*
 * When applied, replaces the run's ReputationUpTalent pool entry with a SuperReputationUpTalent
 * entry of the same size, so a size of 3 stays 3. The ReputationUpTalent key must already be
 * present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LegendaryNinjaRelic : LegendaryRelic
{
    protected override void Apply()
    {
        base.Apply();
        Type reputation_up_talent = typeof(ReputationUpTalent);
        int pool_size = runManager.CharacterClass.GetOrCreateRunData().PoolSizeByCommonTypes[reputation_up_talent];
        runManager.CharacterClass.GetOrCreateRunData().PoolSizeByCommonTypes.Remove(reputation_up_talent);
        runManager.CharacterClass.GetOrCreateRunData().PoolSizeByCommonTypes.Add(typeof(SuperReputationUpTalent), pool_size);
    }
}
