/*
 * Turns each enemy death during a run into a bone-pile skull enemy that leaps toward the player.
 * Activation subscribes to the waves manager's enemy-spawned event, and every spawned enemy then
 * gets a per-unit death listener. That listener ignores deaths outside a run, non-enemy units, and
 * units tagged "Hex". Because each skull is itself tagged "Hex", a dying skull never spawns
 * another skull. Other hexes that tag their own spawns the same way, such as gravestones, blobs
 * and thrown enemies, are also skipped.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class DeathsBreathHex : Hex
{
    private const string SKULL_REFERENCE = "Bone Pile";
    
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string RepresentativeTalentIcon => "SummonSkelebob";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.OnEnemySpawned.AddListener(OnEnemySpawned);
    }

    /// <summary>
    /// Triggers whenever an enemy is spawned.
    /// </summary>
    /// <param name="enemy_unit"></param>
    private void OnEnemySpawned(EnemyUnit enemy_unit)
    {
        // The listener is attached per unit, so only enemies spawned after activation can produce
        // skulls.
        enemy_unit.OnUnitDied.AddListener(OnEnemyDied);
    }
    
    /// <summary>
    /// Triggers whenever an enemy is dead.
    /// </summary>
    private void OnEnemyDied(Unit unit)
    {
        // Deaths after the run ends, such as clean-up kills, are ignored.
        if (!tg.RunInProgress)
        {
            return;
        }

        if (unit is not EnemyUnit enemy_unit)
        {
            return;
        }

        // Skips hex-created enemies, including earlier skulls, so deaths cannot chain into endless
        // skulls.
        if (enemy_unit.AbilityTags.Contains("Hex"))
        {
            return;
        }
        
        // The skull prefab is looked up by reference name on every death rather than cached.
        EnemyUnit skull_prefab = tg.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == SKULL_REFERENCE);
        EnemyUnit skull_instance = enemy_unit.SpawnUnit(skull_prefab);
        skull_instance.transform.position = enemy_unit.transform.position;
        skull_instance.transform.position = enemy_unit.transform.position;
        // Collision and particles stay in their in-flight state until the jump tween completes.
        skull_instance.IgnoreCollision = true;
        skull_instance.SetParticleStatus(true);
        skull_instance.AbilityTags.Add("Hex");
        
        float minimum_distance_from_player = 3.5f;
        float maximum_distance_from_player = 5.5f;
        // Takes the opposite of the dying enemy's spawn direction and scales it by a random
        // 3.5–5.5, so a 4.2 roll gives a target 4.2 units along that axis.
        Vector3 offset_in_player_direction = InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy_unit.GetSpawnDirection())] * UnityEngine.Random.Range(minimum_distance_from_player, maximum_distance_from_player);
        float jump_duration = UnityEngine.Random.Range(1f, 2f);
        // Makes one jump of height 1 lasting 1–2 seconds, while the rotation below spins 720
        // degrees over 1 second independently.
        Tween tween = skull_instance.transform.DOJump(offset_in_player_direction, 1f, 1, jump_duration);
        skull_instance.transform.DORotate(new Vector3(0f, 0f, 720f), 1, RotateMode.FastBeyond360);
        // On landing, the current spot becomes the skull's default position and it rejoins normal
        // collision.
        tween.onComplete += () =>
        {
            skull_instance.UpdateDefaultPosition();
            skull_instance.IgnoreCollision = false;
            skull_instance.SetParticleStatus(false);
        };
    }
}
