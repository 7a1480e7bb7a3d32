/*
 * Legendary-tier hex that, on the first pack of a wave, also launches two boss packs. It takes the
 * first two entries of the waves manager's threat boss pack types. It finds each matching pack
 * instance and forces it into a random lane, passing the previously used lane to the picker. Then
 * it calls CreateWave on that pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class HeraldsHex : Hex
{    
    /// <summary>
    /// The amount of bosses to spawn when a pack is spawned.
    /// </summary>
    private const int BOSSES_TO_SPAWN = 2;
    
    public override string Description => string.Format(base.Description, BOSSES_TO_SPAWN);
    public override TalentRarity Rarity => TalentRarity.Mythic;
    public override string RepresentativeTalentIcon => "ThirdEye";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.OnPackSpawned.AddListener(OnPackSpawned);
    }
    
    // Exclusively spawn boss enemies.
    private void OnPackSpawned(int index)
    {
        // Only pack index 0 triggers bosses, so they come once per wave and not once per pack.
        if (index != 0)
        {
            return;
        }
        
        List<Type> boss_pack_types = WavesModeManager.GetThreatBossPackTypes();
        Direction previous_direction = Direction.None;
        
        for (int i = 0; i < BOSSES_TO_SPAWN; i++)
        {
            // Boss types are taken in list order, not at random, so the same first two types are
            // used each time.
            Type boss_pack_type = boss_pack_types[i];
            EnemyPack boss_pack = waveModeManager.AllEnemyPacks.FirstOrDefault(p => p.GetType() == boss_pack_type);
            
            // The first pick passes None; the second passes the first boss's lane.
            Direction random_direction = InputManager.GetRandomDirection(new List<Direction> { previous_direction });
            // The forced direction is set before CreateWave, so the wave spawns in that lane.
            boss_pack.ForcedDirection = random_direction;
            boss_pack.CreateWave();
            
            previous_direction = random_direction;
        }
    }
}
