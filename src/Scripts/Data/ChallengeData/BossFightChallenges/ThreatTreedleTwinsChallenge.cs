/*
 * Runs a Ninja boss challenge in which the Treedle Twin boss is the only enemy in the spawn pool,
 * arriving in waves of exactly three, and the run completes on the fourth boss death that was not
 * self-inflicted. ApplyRunSettings clears the kill counter and twin list, reconfigures the level
 * manager and subscribes OnEnemyKilled. When no boss is stored yet, ApplyBossBehaviour sets the
 * boss to create three twins in random lanes. Each twin goes back through ApplyBossBehaviour and
 * is kept in bossTwins, so that every hit taken refreshes all of their stats. After the first
 * kill, GetScaledSpeedForBoss stops health-based scaling and returns 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ThreatTreedleTwinsChallenge : BossFightChallengeData
{
    public override string ClassReference => typeof(NinjaClass).ToString();

    public override List<(Type, int)> AddedTalentTypes
    {
        get
        {
            var types = new List<(Type, int)>();
            types.Add((typeof(ReloadSpeedUpTalent), 8));
            types.Add((typeof(RangeUpTalent), 6));
            types.Add((typeof(HealthUpTalent), 8));
            types.Add((typeof(CooldownReductionTalent), 10));
            types.Add((typeof(CritUpTalent), 10));
            types.Add((typeof(KnockbackUpTalent), 15));
            types.Add((typeof(BarrageTalent), 2));
            types.Add((typeof(ExpungeTalent), 2));
            types.Add((typeof(EnvenomTalent), 3));
            types.Add((typeof(ShredTalent), 1));
            types.Add((typeof(CascadeTalent), 1));

            return types;
        }
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            var abilities = new List<Ability>();
            abilities.Add(new IronClawsAbility());
            abilities.Add(new AdrenalineAbility());
            abilities.Add(new MoltenShardAbility());
            abilities.Add(new PoisonJitteAbility());
            return abilities;
        }
    }

    public override string IconReference { get => "ThreatTreedleTwins"; }

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new ProdigyTalent();
    }

    public override string BossEnemyReference => "Treedle Twin";
    public override int MasteryCompletionRequirement { get => 25; }

    public override int BossEnemyHealthOverride => 1650;

    public override float BossEnemyMovementSpeedOverride => 0.2f;

    protected override float bossMaximumMovementSpeed => 0.35f;

    protected override bool ScaleSpeedOnHealthRatio => true;

    public override float BossEnemyScaleOverride => 2.5f;

    public override float BossMaximumWeight => 1.75f;

    public override float BossEnemyAdditionalHeightOffset => 0.75f;

    public override Color BossOverrideColor => new Color(0.72f, 0.50f, 0.39f);

    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 4;
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 3;
    private const int ENRAGED_WAVE_SIZE = 3;
    private const float ENRAGED_ELITE_CHANCE = 0.25f;
    private const float ENRAGED_ENEMY_SPEED = 0.25f;

    private const int BOSS_KILL_REQUIREMENT = 4;

    private int bossesKilled;

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Reset on every run so a count left from an earlier run can't carry over. Completion
        // tests for exactly BOSS_KILL_REQUIREMENT, so a stale count could also step past that
        // value.
        bossesKilled = 0;
        bossTwins.Clear();

        // Replaces the whole spawn pool with one entry for the prefab named by BossEnemyReference.
        // FirstOrDefault gives a null Enemy if no prefab has that name.
        levelManager.CurrentEnemies = new List<EnemySpawn>() { new EnemySpawn() { Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference), ProbabilityWeight = 1 } };
        levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
        // Min and max are both ENRAGED_WAVE_SIZE, so every wave is exactly 3 enemies.
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
    }

    private void OnEnemyKilled(Unit enemy)
    {
        // Only player-caused boss deaths count: non-EnemyUnit units, self-inflicted deaths and
        // non-boss enemies all return early.
        if (!(enemy is EnemyUnit enemy_unit))
            return;

        if (enemy_unit.DeathWasSelfInflicted)
            return;

        if (!enemy_unit.IsBoss)
            return;

        bossesKilled++;

        // Refreshing after the counter rises lets GetScaledSpeedForBoss see bossesKilled > 0 and
        // switch this boss to the fixed speed of 1.
        RefreshBossStats(this.bossEnemy);

        // On the fourth counted kill (0→1→2→3→4) the remaining enemies are cleared and the run is
        // completed.
        if (bossesKilled == BOSS_KILL_REQUIREMENT)
        {
            levelManager.KillAllEnemies();
            runManager.CompleteRun();
            return;
        }
    }

    /// <summary>
    /// Left empty so no base handling runs on boss death here; completion comes only from the kill
    /// count in OnEnemyKilled.
    /// </summary>
    protected override void OnBossDied(Unit unit)
    {
        
    }

    protected override void ApplyBossBehaviour(EnemyUnit boss)
    {
        // Twin setup is applied only while no boss is stored, so twins passed back through this
        // method don't register twins of their own. The boss must be a TreedleTwin, because the
        // cast result is used without a null check.
        if (this.bossEnemy == null)
        {
            var treedle_twin = boss as TreedleTwin;

            treedle_twin.TwinCountOverride = 3;
            treedle_twin.TwinsSpawnInRandomLanesOverride = true;
            treedle_twin.OnTwinCreated.AddListener(OnTwinCreated);
        }

        base.ApplyBossBehaviour(boss);
    }

    private void OnTwinCreated(EnemyUnit treedle_twin)
    {
        // Twins receive the same boss treatment as the original, then are tracked so OnDamageTaken
        // can refresh them.
        ApplyBossBehaviour(treedle_twin);
        bossTwins.Add(treedle_twin);
    }

    protected override void OnDamageTaken(Attack attack)
    {
        base.OnDamageTaken(attack);

        // Refreshes every tracked twin after damage, so stats that follow the health ratio, such
        // as scaled speed, stay in step across all twins.
        for (int i = 0; i < bossTwins.Count; i++)
        {
            RefreshBossStats(bossTwins[i]);
        }
    }

    protected override float GetScaledSpeedForBoss(EnemyUnit boss)
    {
        // Once any boss has died, the speed scale is a constant 1 instead of the base health-ratio
        // value.
        if (bossesKilled > 0)
            return 1;

        return base.GetScaledSpeedForBoss(boss);
    }

    List<EnemyUnit> bossTwins = new List<EnemyUnit>();
}
