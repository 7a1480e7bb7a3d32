/*
 * Runs a boss challenge that lasts one night. ApplyRunSettings sets the level to one night of
 * fixed length and listens for phase changes. When the night starts, the boss prefab matching
 * BossEnemyReference is spawned at the west-facing spawnpoint, given its override stats, and a
 * timer starts that kills the player just before the night ends. If the boss dies other than by
 * its own hand, every enemy is killed and the run completes. Each hit on the boss interpolates its
 * scale, height, weight and optionally speed by health ratio, so it shrinks, lightens and speeds
 * up as it weakens. ApplyLoadoutSettings must run before the night begins, because the timer uses
 * the gameEventsManager it fetches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class BossFightChallengeData : ChallengeData
{
    public abstract string BossEnemyReference { get; }
    public abstract int BossEnemyHealthOverride { get; }
    public abstract float BossEnemyMovementSpeedOverride { get; }
    public abstract float BossEnemyScaleOverride { get; }
    public abstract float BossMaximumWeight { get; }

    public override string ChallengeName
    {
        get
        {
            LocalizationManager lang = Manager.Get<LocalizationManager>();
            // The display name comes from the first prefab whose ReferenceName equals
            // BossEnemyReference.
            string enemy_name = Manager.Get<ResourcesManager>().ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference).Name;
            // A mastery requirement of exactly 25 selects the "ThreatName" format. Every other
            // value selects "MenaceName". Both formats receive the boss name as argument 0.
            if(MasteryCompletionRequirement == 25)
            {
                return string.Format(lang.GetLocalizedValue("Challenges-BossFight-ThreatName"), enemy_name);
            }
            return string.Format(lang.GetLocalizedValue("Challenges-BossFight-MenaceName"), enemy_name);
        }
    }
    public override string BaseDescription
    {
        get
        {
            // Builds the key from the runtime type name with every "Challenge" removed, so a
            // subclass named XChallenge reads "Challenges-X-TagLine".
            return Manager.Get<LocalizationManager>().GetLocalizedValue("Challenges-" + GetType().Name.Replace("Challenge", "") + "-TagLine");
        }
    }
    protected override string LocalizationReference
    {
        get
        {
            return "BossFight";
        }
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> negative_rules = base.GetNegativeLines();

        LocalizationManager lang = Manager.Get<LocalizationManager>();
        string enemy_name = Manager.Get<ResourcesManager>().ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference).Name;

        // Only the first line from the base list is formatted with the boss name, so the base must
        // return at least one line.
        negative_rules[0] = string.Format(negative_rules[0], enemy_name);

        return negative_rules;
    }

    public virtual float BossEnemyAdditionalHeightOffset
    {
        get { return 0; }
    }

    public virtual Color BossOverrideColor { get; }
    public virtual float TimeBetweenEnemySpawns { get { return 10000; } }
    public virtual int BossEnemyCollisionDamage { get { return 5000; } }

    protected virtual bool ScaleSpeedOnHealthRatio { get { return true; } }

    private const int NIGHTS_TO_SURVIVE = 1;
    private const float CLEAR_RUNES_GRACE_TIME = 1.0f;
    /// <summary>
    /// Used both as the level's day length and as the base of the fail timer, so the two stay in
    /// step.
    /// </summary>
    private const float NIGHT_DURATION = 301;

    protected GameEventsManager gameEventsManager;
    protected EnemyUnit bossEnemy;
    protected virtual float bossMaximumMovementSpeed { get { return 0.75f; } }
    protected virtual float BossMinimumWeight { get { return 2; } }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        gameEventsManager = Manager.Get<GameEventsManager>();
	}
    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Fixes the run to a single night, so the run ends on either boss death or the timer.
        levelManager.NightsPerRunOverride = NIGHTS_TO_SURVIVE;
        levelManager.BaseTimeBetweenEnemySpawns = TimeBetweenEnemySpawns;
        levelManager.TimePerDay = NIGHT_DURATION;
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }
    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if(level_phase != LevelPhase.NightInProgress) { return; }

        EnemyUnit boss = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference);
        Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == Direction.West);
        EnemyUnit spawned_boss = levelManager.SpawnEnemyAtSpawnPoint(boss, spawnpoint);
        spawned_boss.OnUnitDied.AddListener(OnBossDied);
        ApplyBossBehaviour(spawned_boss);

        // Fires 301 - 1 = 300 seconds after the night starts, one second before the level's own
        // day length runs out.
        TimedEvent night_over_timer = gameEventsManager.AddTimedEvent(NIGHT_DURATION - CLEAR_RUNES_GRACE_TIME);
        night_over_timer.OnTimedEventEnded.AddListener(OnNightOverEventEnded);
    }
    private void OnNightOverEventEnded(TimedEvent timed_event)
    {
        // Reaching the timer means the boss survived the night, so the player is killed.
        runManager.KillPlayer(true);
    }
    protected virtual void OnBossDied(Unit unit)
    {
        EnemyUnit boss = unit is EnemyUnit enemy_unit ? enemy_unit : null;
        if (boss == null) { return; }
        // A self-inflicted boss death does not count as a win.
        if (boss.DeathWasSelfInflicted) { return; }

        levelManager.KillAllEnemies();
        runManager.CompleteRun();
    }

    protected virtual void ApplyBossBehaviour(EnemyUnit boss)
    {
        boss.MaxHealthPointsOverride = BossEnemyHealthOverride;
        boss.HardMovementSpeedOverride = BossEnemyMovementSpeedOverride;
        boss.ScaleOverride = BossEnemyScaleOverride;
        boss.WeightOverride = BossMaximumWeight;
        boss.AdditionalHeightOffset = BossEnemyAdditionalHeightOffset;
        boss.IsBoss = true;

        // Invoked after the overrides are set, so listeners see the boss's final stats.
        levelManager.OnBossAdded.Invoke(boss);

        boss.ApplyRecolour(BossOverrideColor);
        boss.CollisionDamageOverride = BossEnemyCollisionDamage;
        boss.OnDamageTakenFromAttack.AddListener(OnDamageTaken);
        boss.RefreshStats();

        // Only the first boss handled is stored. OnDamageTaken always refreshes that one,
        // whichever unit was hit.
        if(bossEnemy == null) { bossEnemy = boss; }
    }
    protected virtual void OnDamageTaken(Attack attack)
    {
        RefreshBossStats(bossEnemy);
    }
    protected virtual void RefreshBossStats(EnemyUnit boss)
    {
        if(boss == null) { return; }

        // At full health this gives BossEnemyScaleOverride, and at zero it gives 2. For example,
        // an override of 6 at ratio 0.5 gives 4.
        boss.ScaleOverride = Mathf.Lerp(2, BossEnemyScaleOverride, boss.CurrentHealthRatio);
        boss.RefreshScale();

        boss.AdditionalHeightOffset = Mathf.Lerp(0, BossEnemyAdditionalHeightOffset, boss.CurrentHealthRatio);

        // Weight drops from BossMaximumWeight at full health toward BossMinimumWeight (2 by
        // default) as health falls.
        boss.WeightOverride = Mathf.Lerp(BossMinimumWeight, BossMaximumWeight, boss.CurrentHealthRatio);

        if(ScaleSpeedOnHealthRatio)
        {
            boss.HardMovementSpeedOverride = GetScaledSpeedForBoss(boss);
        }
    }

    protected virtual float GetScaledSpeedForBoss(EnemyUnit boss)
    {
        // Speed rises from BossEnemyMovementSpeedOverride at full health to
        // bossMaximumMovementSpeed (0.75) at zero. For example, an override of 0.25 at ratio 0.5
        // gives 0.5.
        return Mathf.Lerp(bossMaximumMovementSpeed, BossEnemyMovementSpeedOverride, boss.CurrentHealthRatio);
    }
}
