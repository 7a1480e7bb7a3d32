/*
 * A combo pack that may only follow a pack whose rarity is not Common, and that takes its contents
 * from that previous pack's type. EnemyPackCanAppearAtIndex checks where the pack sits.
 * GenerateEnemyPackPool finds this pack in the pending list and returns the previous pack's type.
 * If there is no earlier pack, it falls back to FourGooglyPack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EchoPack : ComboEnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string RepresentativeTalentIcon => "MyShadow";

    public override bool EnemyPackCanAppearAtIndex(int index)
    {
        if(!base.EnemyPackCanAppearAtIndex(index))
        {
            return false;
        }
        if(index <= 0)
        {
            return false;
        }
        // The manager is fetched lazily, because this check can run before waveModeManager has
        // been set.
        if(waveModeManager == null)
        {
            waveModeManager = Manager.Get<WavesModeManager>();
        }
        EnemyPack previous_enemy_pack = waveModeManager.CurrentPendingEnemyPacks[index - 1];

        return previous_enemy_pack.Rarity != TalentRarity.Common;
    }
    public override List<Type> GenerateEnemyPackPool()
    {
        // IndexOf returns -1 when the pack is not in the list. Index 0 has no predecessor either,
        // so both cases log the error and use the fallback.
        int index = waveModeManager.CurrentPendingEnemyPacks.IndexOf(this);
        if(index > 0)
        {
            return new List<Type>{ waveModeManager.CurrentPendingEnemyPacks[index - 1].GetType() };
        }
        Debug.LogError("Unable to indentify previous pack index");
        return new List<Type>{ typeof(FourGooglyPack) };
    }
}
