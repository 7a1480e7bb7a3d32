/*
 * Sets up a summoner boss fight against a "Queen" that keeps spawning flies. ApplyBossBehaviour
 * sets the queen's enrage distance, fly timing and fly offset, and subscribes to its enrage event.
 * It also replaces the level's enemy pool with flies plus the boss type, first moving the old pool
 * into NonUnlockableEnemies. Every hit makes the queen spawn flies faster as she loses health.
 * Once OnEnraged has run, level waves grow to four enemies and each hit also rescales the level
 * spawn interval. The isEnraged flag is what connects the enrage handler to the damage handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Febucci.UI.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ThreatQueenChallenge : BossFightChallengeData
{
    /// <summary>
    /// Passed to Queen.DistanceFromPlayerForEnrage; the Queen decides what this distance triggers.
    /// </summary>
    private const float BOSS_DISTANCE_FOR_ENRAGE = 6.5f;
    /// <summary>
    /// Bounds of the fly-spawn lerp in OnDamageTaken. At full health flies come every 1.25 s; at a
    /// health ratio of 0.4 they come every 0.75 + 0.5 × 0.4 = 0.95 s.
    /// </summary>
    private const float BOSS_MAXIMUM_TIME_BETWEEN_SPAWNS = 1.25f;
    private const float BOSS_MINIMUM_TIME_BETWEEN_SPAWNS = 0.75f;
    /// <summary>
    /// Bounds for the level spawn interval after enrage. At half health it is 2 + 1 × 0.5 = 2.5 s.
    /// </summary>
    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 3f; // Upper bound for dynamic scaling
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 2f; // Lower bound when boss is very low
    private const int ENRAGED_WAVE_SIZE = 4;
    /// <summary>
    /// Serves both as the level's elite probability after enrage and as the boss type's weight in
    /// the replacement enemy pool.
    /// </summary>
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 0.5f;

    /// <summary>
    /// Only OnEnraged sets this. Until then OnDamageTaken leaves the level spawn interval alone.
    /// </summary>
    private bool isEnraged;
    
    public override string ClassReference => "SummonerClass";

    public override List<(Type, int)> AddedTalentTypes => new()
    {
        (typeof(HelperDamageUpTalent), 5),
        (typeof(HealthUpTalent), 6),
        (typeof(MaximumMPTalent), 8),
        (typeof(CooldownReductionTalent), 10),
        (typeof(LifestealUpTalent), 5),
        (typeof(MPRegenRateTalent), 10),
        (typeof(ExperienceUpTalent), 5),
        (typeof(TenaciousDemonsTalent), 2),
        (typeof(GraveSacrificeTalent), 2),
        (typeof(BombHelperTalent), 2),
        (typeof(FlameHelperTalent), 2),
        (typeof(TrueEndingTalent), 1),
        (typeof(UnnaturalGrowthTalent), 1),
    };
    
    public override List<Ability> AddedAbilities => new()
    {
        new SummonMegaBlobAbility(),
        new SummonLilBlobAbility(),
        new InfestationAbility(),
        new SummonGooglyAbility(),
    };

    public override string IconReference => "SummonQueen";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new MonarchTalent();
    }

    public override int MasteryCompletionRequirement => 25;

    // Boss reference
    public override string BossEnemyReference => "Queen";
    
    public override int BossEnemyHealthOverride => 2500;
    public override float BossEnemyMovementSpeedOverride => 2f;
    /// <summary>
    /// Turning off health-based scaling keeps the queen at the fixed speed of 2.
    /// </summary>
    protected override bool ScaleSpeedOnHealthRatio => false;
    public override float BossEnemyScaleOverride => 3.5f;
    public override float BossMaximumWeight => 4f;
    public override float BossEnemyAdditionalHeightOffset => 0.5f;
    
    public override Color BossOverrideColor => new Color(1, 0.56f, 0.4f);

    protected override void ApplyBossBehaviour(EnemyUnit boss)
    {
        base.ApplyBossBehaviour(boss);

        var queen = (Queen)boss;
        queen.DistanceFromPlayerForEnrage = BOSS_DISTANCE_FOR_ENRAGE;
        queen.MaxSpawnInstances = 10000000;
        // Starts at the upper bound, which matches the lerp at full health before any hit lands.
        queen.TimeBetweenFlySpawns = BOSS_MAXIMUM_TIME_BETWEEN_SPAWNS;
        queen.FlyOffsetRange = 0.5f;
        queen.OnEnraged.AddListener(OnEnraged);
        
        // Adjust what enemies can be spawned
        levelManager.NonUnlockableEnemies.AddRange(levelManager.CurrentEnemies);
        // The previous pool was copied into NonUnlockableEnemies just above, and the new pool
        // holds only flies (weight 1) and the boss type (weight 0.33). If no prefab in
        // AllEnemyPrefabs has the reference name "Queen", the second entry's Enemy is null.
        levelManager.CurrentEnemies = new List<EnemySpawn>
        {
            new EnemySpawn
            {
                Enemy = levelManager.FlyPrefab,
                ProbabilityWeight = 1f
            },
            new EnemySpawn
            {
                Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference),
                ProbabilityWeight = ENRAGED_ELITE_CHANCE
            }
        };
    }

    protected override void OnDamageTaken(Attack attack)
    {
        // The cast needs bossEnemy to be a Queen. The lerp is recomputed after the base handler on
        // every hit, so fly spawning speeds up steadily as health drops.
        base.OnDamageTaken(attack);
        
        // Dynamically adjust the spawn rate as the boss loses health using a lerp
        ((Queen)bossEnemy).TimeBetweenFlySpawns = Mathf.Lerp(BOSS_MINIMUM_TIME_BETWEEN_SPAWNS, 
                                                            BOSS_MAXIMUM_TIME_BETWEEN_SPAWNS, 
                                                            bossEnemy.CurrentHealthRatio);
        
        // The level interval follows boss health only after enrage; before that it keeps whatever
        // value the level already had.
        if (isEnraged)
        {
            levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, 
                                                            MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, 
                                                            bossEnemy.CurrentHealthRatio);
        }
    }

    /// <summary>
    /// Registered on Queen.OnEnraged. It sets the interval from current health right away, so the
    /// first enraged waves use the scaled value without waiting for the next hit.
    /// </summary>
    private void OnEnraged()
    {
        // Adjust enemy spawn settings
        levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, 
                                                            MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, 
                                                            bossEnemy.CurrentHealthRatio);
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;

        // The flag is set last; from then on OnDamageTaken keeps the level interval in step with
        // boss health.
        isEnraged = true;
    }
}
