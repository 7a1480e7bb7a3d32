/*
 * Runs a timed death scene. On start it floods the level with faster, much tougher and more often
 * elite enemies, sets the player's parry chance to 1, shrinks their collider, toggles the UI off
 * and fades out fog, night, universal and lane lighting over the sequence's duration. Each update
 * spawns a wave every 0.25 seconds. In the Detnelat challenge the duration is 1 second and the
 * first update ends the sequence. EndSequence toggles the UI back.
 */
using UnityEngine;
using DG.Tweening;

public class DeathSequence : GameSequence
{
    protected override float duration
    {
        get
        {
            // Until StartSequence sets runManager, this returns the 5 second default.
            if (runManager != null && runManager.CharacterSheet.IsDetnelatChallenge)
                return 1f;

            return 5f;
        }
    }

    const float TIME_BETWEEN_SPAWNS = 0.25f;

    float lastSpawnTime;

    LevelManager levelManager;

    RunManager runManager;

    UIManager uiManager;

    EnvironmentManager environmentManager;

    public override void StartSequence()
    {
        base.StartSequence();

        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();

        // Tweens the enemy speed bonus ratio from its current value up to 5 over one second.
        DOTween.To(() => levelManager.CurrentEnemyBonusSpeedRatio, i => levelManager.CurrentEnemyBonusSpeedRatio = i, 5f, 1f);

        // Minimum and maximum are both 8, so every wave spawns exactly eight enemies.
        levelManager.MaxEnemiesToSpawn = (int)(4f * 2f);
        levelManager.MinEnemiesToSpawn = (int)(4f * 2f);

        levelManager.CurrentEnemyBonusHealthRatio = 10f;
        levelManager.EnemyEliteProbability = 0.25f;

        runManager.CharacterSheet.RawParryChance = 1f;

        runManager.PlayerInstance.GetComponent<CircleCollider2D>().radius = 0.1f;
        runManager.PlayerInstance.GetComponent<SpriteRenderer>().sortingOrder = 0;

        uiManager = Manager.Get<UIManager>();

        // Clears the remaining enemies the next time the end panel is shown.
        uiManager.GetPanel<EndPanel>().OnNextShown.AddListener(levelManager.KillAllEnemies);

        uiManager.ToggleUIShowing();

        environmentManager = Manager.Get<EnvironmentManager>();

        environmentManager.ShowFogType(false, 1f);
        environmentManager.NightTimeOfDay.BeginDisable(duration);
        environmentManager.UniversalTimeOfDay.BeginDisable(duration);
        environmentManager.DisableCurrentLaneLights(duration);
        environmentManager.DayTimeOfDay.DisableInstant();
        environmentManager.AnimateSpikes(false);
    }

    public override void UpdateSequence()
    {
        base.UpdateSequence();

        if (runManager.CharacterSheet.IsDetnelatChallenge)
        {
            EndSequence();
            return;
        }

        // lastSpawnTime starts at 0, so the first update spawns at once when more than 0.25
        // seconds have passed since the game started.
        if (Time.time - lastSpawnTime > TIME_BETWEEN_SPAWNS)
        {
            SpawnEnemies();
        }
    }

    void SpawnEnemies()
    {
        levelManager.ExecuteEnemySpawn();

        lastSpawnTime = Time.time;
    }

    public override void EndSequence()
    {
        base.EndSequence();
        uiManager.ToggleUIShowing();
    }
}
