/*
 * Runs a Summoner challenge in which the player must catch one enemy of every type in the spawn
 * pool before night ends. The player is killed 90 seconds into each night unless the run has
 * already been completed. ApplyRunSettings adds all locked enemies, gives every type weight 2,
 * cuts enemy health by 90% and fixes the catch requirement at the pool size. CatchEnemy records
 * each new type, shows "caught/required" as floating text that grows toward the goal, and drops
 * the caught type's weight to 0.1 so uncaught types spawn more often.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using System;

public class GottaSummonAllChallenge : ChallengeData
{
    private const float NIGHT_DURATION = 91f;
    private const float CLEAR_RUNES_GRACE_TIME = 1;

    public override string ClassReference => typeof(SummonerClass).ToString();
    public override string IconReference => "SummonOrb";
    public override string SkinReference => typeof(TrainerSkin).ToString();
    public override int MasteryCompletionRequirement { get => 5; }

    public override List<Ability> AddedAbilities
    {
        get
        {
            var abilities = new List<Ability>();
            abilities.Add(new SummonOrbAbility());
            return abilities;
        }
    }

    private const float ENEMY_HEALTH_RATIO = -0.9f;
    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Cleared per run so catches from an earlier run don't count.
        caughtEnemyReferences.Clear();
        // −0.9 leaves enemies with 10% of their usual health.
        levelManager.CurrentEnemyBonusHealthRatio = ENEMY_HEALTH_RATIO;
        levelManager.AddAllLockedEnemies();
        levelManager.OnEnemyAdded.AddListener(OnEnemyAdded);

        for (int i = 0; i < levelManager.CurrentEnemies.Count; i++)
        {
            levelManager.CurrentEnemies[i].ProbabilityWeight = 2;
        }

        levelManager.TimePerDay = NIGHT_DURATION;
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        runManager.CharacterSheet.AbsoluteMinimumAbilityCost = 0;
        floatingTextPanel = Manager.Get<UIManager>().GetPanel<FloatingTextPanel>();
        // Read after AddAllLockedEnemies, so the requirement covers every type now in the pool.
        enemyCatchRequirement = levelManager.CurrentEnemies.Count;
        this.runEnded = false;
    }

    private void OnEnemyAdded(Unit enemy_unit)
    {
        enemy_unit.SetScaleMultiplier(1.5f, 0.5f);
    }

    private GameEventsManager gameEventsManager;
    private FloatingTextPanel floatingTextPanel;
    List<string> caughtEnemyReferences = new List<string>();

    int enemyCatchRequirement;
    private bool runEnded;

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        gameEventsManager = Manager.Get<GameEventsManager>();
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
            return;

        gameEventsManager.AddTimedEvent(NIGHT_DURATION - CLEAR_RUNES_GRACE_TIME).OnTimedEventEnded.AddListener(OnNightOverEventEnded);
    }

    public void CatchEnemy(string enemy_reference, Vector3 position)
    {
        // Ignores references that are not in the pool or have already been caught, so each type
        // counts once.
        if (!levelManager.CurrentEnemies.Exists(e => e.Enemy.ReferenceName == enemy_reference))
            return;

        if (caughtEnemyReferences.Contains(enemy_reference))
            return;

        caughtEnemyReferences.Add(enemy_reference);

        // Progress as a fraction: 3 of 12 gives 0.25, squared 0.0625, so the font is 16 + 24 ×
        // 0.0625 = 17.5; at 12 of 12 it reaches 40.
        float level = caughtEnemyReferences.Count / (float)enemyCatchRequirement;
        float font_size = Mathf.Lerp(16, 40, level * level);

        floatingTextPanel.ShowAnimatedFloatingTextAtLocation(caughtEnemyReferences.Count.ToString() + "/" + enemyCatchRequirement.ToString(), font_size, position, 0.8f, Color.green);

        // Completes the run once every type is caught. runEnded then stops the night timer from
        // killing the player.
        if (level >= 1)
        {
            levelManager.KillAllEnemies();
            runManager.CompleteRun();
            this.runEnded = true;
        }

        // Runs even after completion. The Exists check above ensures a matching entry, so
        // FirstOrDefault is not null here.
        levelManager.CurrentEnemies.FirstOrDefault(e => e.Enemy.ReferenceName == enemy_reference).ProbabilityWeight = 0.1f;
    }

    private void OnNightOverEventEnded(TimedEvent timed_event)
    {
        if (runEnded)
            return;

        runManager.KillPlayer();
    }
}
