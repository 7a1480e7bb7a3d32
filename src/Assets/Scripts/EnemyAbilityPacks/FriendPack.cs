/*
 * Spawns a random small enemy heading West and, until the wave manager reports that every pack has
 * been spawned, replaces each friend that dies. A death goes to OnEnemyDied, which starts a timed
 * event holding the reference name, direction and elite trait. OnEnemyRespawnTriggered then spawns
 * a replacement from a different valid direction and attaches the death listener again, so the
 * chain keeps going. Every friend also gets love particles scheduled 2.5 seconds after it spawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class FriendPack : EnemyPack
{
    const float TIME_BETWEEN_SPAWNS = 1.5f;
    public override TalentRarity Rarity => TalentRarity.Common;
    protected override bool RequiresAdditionalPacks => true;
    public override string RepresentativeTalentIcon => "BFFs";
    protected virtual int FriendsToSpawn => 1;
    /// <summary>
    /// A new list is built on every access. One of the three references is picked at random for
    /// each friend.
    /// </summary>
    protected virtual List<string> validEnemyReferences => new List<string>{ "Googly", "Tatty", "Crawley" };
    public override bool EnemyPackCanAppearAtIndex(int index)
    {
        if(!base.EnemyPackCanAppearAtIndex(index))
        {
            return false;
        }
        // The pack may appear only at index 0 or 1.
        return index <= 1;
    }
    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        for(int i = 0; i < FriendsToSpawn; i++)
        {
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = validEnemyReferences[UnityEngine.Random.Range(0, validEnemyReferences.Count)],
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = Direction.West,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None
            });
        }
        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        enemy.OnUnitDied.AddListener(OnEnemyDied);
        ScheduleLoveParticles(enemy);
    }
    private void OnEnemyDied(Unit unit)
    {
        // Stops the respawn chain once the wave has no packs left to spawn.
        if(waveModeManager.AllPacksHaveBeenSpawned())
        {
            return;
        }
        EnemyUnit enemy = unit as EnemyUnit;
        if(enemy == null)
        {
            return;
        }
        TimedEvent timed_event = gameEventsManager.AddTimedEvent(TIME_BETWEEN_SPAWNS);
        // The order is fixed: index 0 holds the name, index 1 the direction and index 2 the elite
        // trait. OnEnemyRespawnTriggered reads them back by these positions.
        timed_event.AssociatedObjects.Add(enemy.ReferenceName);
        timed_event.AssociatedObjects.Add(enemy.CurrentTravelDirection);
        timed_event.AssociatedObjects.Add(enemy.EliteTrait);

        timed_event.OnTimedEventEnded.AddListener(OnEnemyRespawnTriggered);
    }
    private void OnEnemyRespawnTriggered(TimedEvent timed_event)
    {
        // Checked again because every pack may finish spawning during the 1.5 second delay.
        if(waveModeManager.AllPacksHaveBeenSpawned())
        {
            return;
        }
        EnemyUnit enemy_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == (string)timed_event.AssociatedObjects[0]);
        // Leaves the dead friend's direction out of the prefab's valid directions. A friend that
        // died heading West, with all four directions valid, respawns heading North, South or
        // East.
        List<Direction> valid_directions = enemy_prefab.ValidDirections.Where(d => d != (Direction)timed_event.AssociatedObjects[1]).ToList();
        Direction random_direction = valid_directions[UnityEngine.Random.Range(0, valid_directions.Count)];
        Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
        EnemyUnit friend = levelManager.SpawnEnemyAtSpawnPoint(enemy_prefab, spawnpoint, (EliteTraitType)timed_event.AssociatedObjects[2]);
        // Attaching the listener again is what makes each replacement respawn in turn when it
        // dies.
        friend.OnUnitDied.AddListener(OnEnemyDied);
        ScheduleLoveParticles(friend);
    }
    private void ScheduleLoveParticles(EnemyUnit enemy)
    {
        if(enemy == null)
        {
            return;
        }
        // Fires 2.5 seconds after the call (1.5 plus 1).
        TimedEvent timed_event = gameEventsManager.AddTimedEvent(TIME_BETWEEN_SPAWNS + 1f);
        timed_event.AssociatedObjects.Add(enemy);
        timed_event.OnTimedEventEnded.AddListener(ShowLoveParticles);
    }
    private void ShowLoveParticles(TimedEvent timed_event)
    {
        // This compares the raw object. The Unity == on the cast EnemyUnit below also treats a
        // destroyed unit as null.
        if(timed_event.AssociatedObjects[0] == null)
        {
            return;
        }        
        EnemyUnit enemy = (EnemyUnit)timed_event.AssociatedObjects[0];
        if(enemy == null || enemy.Dead)
        {
            return;
        }
        ParticleSystem particle = resourcesManager.GetParticleSystem("LoveParticles", true);
        if(particle == null)
        {
            return;
        }
        // Parenting keeps the particles following the enemy. They sit 0.25 below its position and
        // are scaled by the same 1.5 constant that is used for spawn timing.
        particle.transform.SetParent(enemy.transform);
        particle.transform.localScale = Vector3.one * TIME_BETWEEN_SPAWNS;
        particle.transform.position = enemy.transform.position - Vector3.up * 0.25f;
    }
}
