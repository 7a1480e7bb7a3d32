/*
 * Every three seconds during combat, creates a random enemy in a random lane and throws it toward
 * the player in a spinning jump. The timed event re-arms itself on every tick before any checks,
 * so the cycle continues even when nothing spawns. The thrown enemy has collision off and
 * particles on until it lands, when its landing spot becomes its default position. Tagging it
 * "Hex" keeps DeathsBreathHex from spawning skulls when it dies.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MayhemHex : Hex
{
    private const float TIME_BETWEEN_GROWTHS = 3f;
    
    /// <summary>
    /// The description shows the interval, 3.
    /// </summary>
    public override string Description => string.Format(base.Description, TIME_BETWEEN_GROWTHS);
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string RepresentativeTalentIcon => "TheAltar";

    public override void Activate()
    {
        base.Activate();
        GenerateNewTimedEvent();
    }
    
    /// <summary>
    /// Triggers whenever a timed event ends, throwing a random enemy in towards the player.
    /// </summary>
    /// <param name="timed_event"></param>
    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        // Rescheduled before the combat and pack checks, so skipped ticks do not end the chain.
        GenerateNewTimedEvent();

        if (!tg.CombatInProgress)
        {
            return;
        }
        
        // No thrown enemies once every pack of the wave has spawned.
        if (waveModeManager.AllPacksHaveBeenSpawned())
        {
            return;
        }
        
        EnemyUnit random_enemy_prefab = tg.GetRandomEnemyUnit();
        // The direction picker gets no exclusion list, so consecutive throws may share a lane.
        EnemyUnit enemy = waveModeManager.CreateEnemyUnitInDirection(random_enemy_prefab, InputManager.GetRandomDirection(), EliteTraitType.None);

        enemy.IgnoreCollision = true;
        enemy.SetParticleStatus(true);
        enemy.AbilityTags.Add("Hex");
        
        float minimum_distance_from_player = 4.5f;
        float maximum_distance_from_player = 6f;
        // For example, a 5.2 roll targets 5.2 units along the reverse of the enemy's travel
        // direction.
        Vector3 offset_in_player_direction = InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * UnityEngine.Random.Range(minimum_distance_from_player, maximum_distance_from_player);
        float jump_duration = UnityEngine.Random.Range(1f, 2f);
        // One jump of height 1 over a random 1–2 seconds, while the 720-degree spin runs for 1
        // second.
        Tween tween = enemy.transform.DOJump(offset_in_player_direction, 1f, 1, jump_duration);
        enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1, RotateMode.FastBeyond360);
        tween.onComplete += () =>
        {
            enemy.UpdateDefaultPosition();
            enemy.IgnoreCollision = false;
            enemy.SetParticleStatus(false);
        };
    }
    
    /// <summary>
    /// Adds a new timed event that triggers the next spawn.
    /// </summary>
    private void GenerateNewTimedEvent()
    {
        gameEventsManager.AddTimedEvent(TIME_BETWEEN_GROWTHS).OnTimedEventEnded.AddListener(OnTimedEventEnded);
    }
}
