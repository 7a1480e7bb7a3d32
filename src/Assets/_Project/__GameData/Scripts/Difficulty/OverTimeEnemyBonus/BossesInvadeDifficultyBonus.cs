/*
 * Never drawn at random. After Add, each night countdown outside an endless nightmare may schedule
 * a boss invasion halfway through TimePerDay. GetBossesToSpawn picks the count from the night, and
 * a timed event carries that count. When the event ends, that many boss packs are built and
 * launched. Add must run before any phase change, because it fetches the two managers the handlers
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BossesInvadeDifficultyBonus : EnemyDifficultyBonus
{
    #region Constructor

    public BossesInvadeDifficultyBonus ()
    {
        bossSpawnNights = new List<int>() { 15, 16, 17, 18, 19, 20 };
        bossCounts = new List<int>() { 1, 1, 2, 2, 3, 4 };
        bossDirections = new List<Direction>() { Direction.West, Direction.East, Direction.North, Direction.South };
    }
    #endregion

    #region Variables
    private List<int> bossSpawnNights;
    private List<int> bossCounts;
    private List<Direction> bossDirections;
    private const int MAX_NIGHT_FOR_BOSS_SPAWN = 20;
    private const int MAX_BOSSES_TO_SPAWN = 4;
    private GameEventsManager gameEventsManager;
    private EndlessNightmareManager endlessNightmareManager;
    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => false;
    #endregion

    #region Overrides

    public override void Add ()
    {
        gameEventsManager = Manager.Get<GameEventsManager>();
        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();
        levelManager.OnLevelPhaseEntered.AddListener (OnLevelPhaseEntered);
    }

    public override void Remove ()
    {
        return;
    }
    #endregion

    private void OnLevelPhaseEntered (LevelPhase level_phase)
    {
        if (endlessNightmareManager.InProgress)
            return;
        if (level_phase != LevelPhase.Countdown)
            return;
        int bosses_to_spawn = GetBossesToSpawn();
        if (bosses_to_spawn == 0)
            return;
        // The count travels in AssociatedValues, so the shared end handler knows how many bosses
        // each event asked for.
        TimedEvent event_to_handle = gameEventsManager.AddTimedEvent (levelManager.TimePerDay / 2f);
        event_to_handle.AssociatedValues.Add (bosses_to_spawn);
        event_to_handle.OnTimedEventEnded.AddListener (OnBossSpawnTimedEventEnded);
    }

    private void OnBossSpawnTimedEventEnded (TimedEvent timed_event)
    {
        // Types are drawn without repeats from the threat boss pack list, which is refilled
        // whenever it runs empty. The first four bosses get West, East, North and South in turn,
        // so night 18 sends two bosses, from the west and the east.
        int bosses = Mathf.RoundToInt (timed_event.AssociatedValues[0]);
        List<Type> bosses_to_spawn = new List<Type>();
        for (int i = 0; i < bosses; i++)
        {
            if (bosses_to_spawn.Count <= 0)
                bosses_to_spawn = WavesModeManager.GetThreatBossPackTypes();
            Type type = bosses_to_spawn[UnityEngine.Random.Range (0, bosses_to_spawn.Count)];
            bosses_to_spawn.Remove (type);
            // Activator.CreateInstance needs each drawn type to have a parameterless constructor,
            // and the cast needs it to derive from EnemyPack.
            EnemyPack boss = (EnemyPack)Activator.CreateInstance (type);
            if (i < bossDirections.Count)
                boss.ForcedDirection = bossDirections[i];
            boss.CreateWave();
        }
    }

    private int GetBossesToSpawn ()
    {
        // From night 20 on the count is fixed at 4. Before that, only nights 15 to 19 give bosses
        // (1, 1, 2, 2, 3) and every other night gives 0, so night 14 schedules nothing.
        if (levelManager.CurrentNight >= MAX_NIGHT_FOR_BOSS_SPAWN)
            return MAX_BOSSES_TO_SPAWN;
        if (bossSpawnNights.Contains (levelManager.CurrentNight))
        {
            int index = bossSpawnNights.IndexOf (levelManager.CurrentNight);
            return bossCounts[index];
        }
        return 0;
    }
}
