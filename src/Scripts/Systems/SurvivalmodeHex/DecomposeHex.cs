/*
 * On every pack spawn, drops a gravestone enemy in a randomly picked lane at a distance tied to
 * the player's reach. The previous lane is remembered and passed to the direction picker on the
 * next spawn. The distance window starts from the player's Range, plus 1 for the warrior class.
 * Each gravestone starts at zero scale, grows through SetScaleMultiplier, and is tagged "Hex",
 * which keeps other hexes such as DeathsBreathHex from reacting to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DecomposeHex : Hex
{
    /// <summary>
    /// The prefab reference for the gravestone.
    /// </summary>
    private const string GRAVESTONE_REFERENCE = "Gravestone";
    
    // Keeps track of the previous direction that an attacker came from.
    private Direction previousDirection = Direction.None;

    /// <summary>
    /// Fetched in Activate; OnPackSpawned depends on it, so that call must come first.
    /// </summary>
    private LevelManager levelManager;
    
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "Pestilence";

    public override void Activate()
    {
        base.Activate();
        levelManager = Manager.Get<LevelManager>();
        waveModeManager.OnPackSpawned.AddListener(OnPackSpawned);
    }

    /// <summary>
    /// Triggers whenever a pack has been spawned.
    /// </summary>
    /// <param name="index"></param>
    private void OnPackSpawned(int index)
    {
        EnemyUnit gravestone_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == GRAVESTONE_REFERENCE);
        // The list holds only the lane used by the previous gravestone, starting as None.
        Direction random_direction = InputManager.GetRandomDirection(new List<Direction>{ previousDirection });
        EnemyUnit gravestone = waveModeManager.CreateEnemyUnitInDirection(gravestone_prefab, random_direction, EliteTraitType.None);
        
        // The distance is bounded by the player's reach, so the gravestone lands where it can be
        // hit.
        float distance_buffer = runManager.PlayerInstance.Range;
        
        if (runManager.CharacterClass is WarriorClass)
        {
            distance_buffer += 1f;
        }

        // Caps the minimum at the buffer, so a buffer below 3.5 lowers the minimum to the buffer
        // itself.
        float minimum_distance_from_player = Mathf.Clamp(3.5f, 0f, distance_buffer); 
        // For example, a Range of 3 gives min 3 and max 3; Range 4.5 gives 3.5–4.5; a warrior with
        // Range 5 has buffer 6 and gets 3.5–5.5.
        float maximum_distance_from_player = Mathf.Clamp(distance_buffer, minimum_distance_from_player, 5.5f);
        
        gravestone.transform.position = InputManager.DirectionVectors[InputManager.GetOppositeDirection(gravestone.CurrentTravelDirection)] * UnityEngine.Random.Range(minimum_distance_from_player, maximum_distance_from_player);
        // Zero scale hides the gravestone, and the next call grows it to its normal scale.
        gravestone.transform.localScale = Vector3.zero;
        gravestone.SetScaleMultiplier(1f, 0.5f);
        gravestone.AbilityTags.Add("Hex");
        
        // Saved only after the spawn, so the next pack sees this lane.
        previousDirection = random_direction;
    }
}
