/*
 * Every two seconds during combat, drops a random blob enemy from the sky onto a lane near the
 * player, tethered by a web line. The timed event re-arms itself before any checks, so the
 * two-second cycle keeps running outside combat and after all packs are out. In those cases it
 * simply spawns nothing. Each blob lands through a movement-override tween, with collision off and
 * particles on. When the tween completes, the web object is destroyed and the blob takes its
 * landing spot as home. previousDirection carries the last lane between spawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class GungeHex : Hex
{
    private const string WEB_PREFAB_REFERENCE = "Web";

    /// <summary>
    /// The amount of time between spawning blob enemies.
    /// </summary>
    private const float TIME_BETWEEN_SPAWNS = 2f;
    
    /// <summary>
    /// A list of the enemy references that can spawn.
    /// </summary>
    private List<string> possibleEnemyReferences = new()
    {
        "Lil' Blob",
        "Mega Blob",
        "Omegoo"
    };

    /// <summary>
    /// Keeps track of the previous direction a blob enemy was in.
    /// </summary>
    private Direction previousDirection = Direction.None;
    
    public override TalentRarity Rarity => TalentRarity.Mythic;
    public override string RepresentativeTalentIcon => "SummonOmegoo";
    
    /// <summary>
    /// Looked up through the resources manager on each access, once per spawned blob.
    /// </summary>
    public GameObject WebPrefab => resourcesManager.GetAbilityPrefab(WEB_PREFAB_REFERENCE);

    public override void Activate()
    {
        base.Activate();
        // Starts the self-renewing chain; without this call no timed event ever fires.
        GenerateNewTimedEvent();
    }
    
    /// <summary>
    /// Triggers whenever a timed event ends.
    /// </summary>
    /// <param name="timed_event"></param>
    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        // Re-armed first, so the early returns below do not end the cycle.
        GenerateNewTimedEvent();

        if (!tg.CombatInProgress)
        {
            return;
        }
        
        // Stops adding blobs once the wave's packs are all out.
        if (waveModeManager.AllPacksHaveBeenSpawned())
        {
            return;
        }
        
        SpawnBlob();
    }

    /// <summary>
    /// Adds a new timed event to trigger the blob spawn
    /// </summary>
    private void GenerateNewTimedEvent()
    {
        gameEventsManager.AddTimedEvent(TIME_BETWEEN_SPAWNS).OnTimedEventEnded.AddListener(OnTimedEventEnded);
    }
    
    /// <summary>
    /// Spawns a blob in from the sky with a web.
    /// </summary>
    private void SpawnBlob()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index is 0, 1 or
        // 2.
        string enemy_reference = possibleEnemyReferences[UnityEngine.Random.Range(0, possibleEnemyReferences.Count)];
        EnemyUnit enemy_unit_prefab = tg.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemy_reference);
        Direction random_direction = InputManager.GetRandomDirection(new List<Direction> { previousDirection });
        // Unlike the other spawns here, the blob can roll a random elite trait.
        EnemyUnit enemy = waveModeManager.CreateEnemyUnitInDirection(enemy_unit_prefab, random_direction, EliteTraitType.Random);

        float distance_from_player = UnityEngine.Random.Range(3f, 6f);
        Vector3 offset_in_player_direction = InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * distance_from_player;
        Vector3 skyward_offset = Vector3.up * 10f;
        // For example, a roll of 4 puts the landing point 4 units from the player's floored
        // position, against the blob's travel direction, and it starts 10 units above.
        Vector3 enemy_end_position = runManager.PlayerFlooredPosition + offset_in_player_direction;
        Vector3 enemy_initial_position = enemy_end_position + skyward_offset;
        enemy.transform.position = enemy_initial_position;
        Tween tween = enemy.transform.DOMove(enemy_end_position, 1.5f);
        enemy.IgnoreCollision = true;
        enemy.SetParticleStatus(true);
        // The tween is handed to the unit as its movement override, so the 1.5-second fall drives
        // its position.
        enemy.SetMovementOverride(tween);
        enemy.AbilityTags.Add("Hex");

        GameObject web_instance = UnityEngine.Object.Instantiate(WebPrefab);
        LineRendererUtility chain_line_renderer_utility = web_instance.GetComponent<LineRendererUtility>();
        // The web stretches between the fixed sky anchor and the moving blob.
        chain_line_renderer_utility.TargetEnemy = enemy;
        chain_line_renderer_utility.AnchorPosition = enemy_initial_position;

        tween.onComplete += () =>
        {
            // The web is destroyed before the null check, so it disappears even if the blob died
            // mid-fall.
            UnityEngine.Object.Destroy(chain_line_renderer_utility.gameObject);

            // Unity's overloaded null check is true once the unit's object has been destroyed.
            if (enemy == null)
            {
                return;
            }
            
            enemy.UpdateDefaultPosition();
            // Facing is set from the lane the blob spawned in, before normal collision resumes.
            enemy.SetFacingDirection(random_direction);
            enemy.UpdateBobDirection();
            enemy.IgnoreCollision = false;
            enemy.SetParticleStatus(false);
        };
        
        previousDirection = random_direction;
    }
}
