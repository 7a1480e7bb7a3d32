/*
 * Sets up a boss fight for the archer against an enlarged, recoloured Googly. Run setup makes the
 * boss's enemy type the only spawn entry, with fixed waves of three, a 0.33 elite chance and a
 * 0.25 bonus speed ratio. Each time the boss takes damage, the spawn interval is recomputed from
 * its remaining health, so waves come more often as it weakens. ScaleSpeedOnHealthRatio is also
 * switched on, with 0.5 as the boss's maximum movement speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ThreatGooglyChallenge : BossFightChallengeData {
    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 3.25f;
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 2f;
    private const int ENRAGED_WAVE_SIZE = 3;
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 0.25f;

    public override string ClassReference => nameof(ArcherClass);

    /// <summary>
    /// Each talent type is paired with an integer, highest for AttackSpeedUpTalent at 10 and lowest
    /// for VortechGeneratorTalent at 1.
    /// </summary>
    public override List<(Type, int)> AddedTalentTypes {
        get {
            return new() {
                (typeof(AttackSpeedUpTalent), 10), (typeof(HealthUpTalent), 4), (typeof(CritUpTalent), 6),
                (typeof(DamageUpTalent), 3), (typeof(RangeUpTalent), 6), (typeof(KnockbackUpTalent), 5),
                (typeof(SparkQuiverTalent), 2), (typeof(BlastPowderTalent), 2), (typeof(EnchantedWeaponTalent), 2),
                (typeof(EnergyCollectorTalent), 3), (typeof(VortechGeneratorTalent), 1)
            };
        }
    }

    public override List<Ability> AddedAbilities {
        get {
            return new() {
                new FrostTrapAbility(), new BarrierAbility(), new MinesAbility()
            };
        }
    }

    public override string IconReference => "SummonGoogly";

    protected override Talent GenerateChallengeRewardTalent() => new RegularSuppliesTalent();

    public override int MasteryCompletionRequirement => 10;
    public override int BossEnemyHealthOverride => 1650;
    public override float BossEnemyMovementSpeedOverride => ENRAGED_ENEMY_SPEED;
    protected override float bossMaximumMovementSpeed => 0.5f;
    protected override bool ScaleSpeedOnHealthRatio => true;
    public override float BossEnemyScaleOverride => 2.5f;
    public override float BossMaximumWeight => 3f;
    public override float BossEnemyAdditionalHeightOffset => 0.75f;
    public override Color BossOverrideColor => new Color(1f, 0f, 0.85f);
    public override string BossEnemyReference => "Googly";

    public override void ApplyRunSettings() {
        base.ApplyRunSettings();

        // The list holds one entry, found by the boss's reference name, with weight 1, so every
        // regular spawn uses that same prefab.
        levelManager.CurrentEnemies = new() {
            new EnemySpawn(){Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference), ProbabilityWeight = 1}
        };

        // Spawning starts at the slowest interval; OnDamageTaken shortens it as the boss loses
        // health.
        levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
    }

    protected override void OnDamageTaken(Attack attack) {
        base.OnDamageTaken(attack);
        
        // Lerp runs from 2 at zero health to 3.25 at full health, so at half health the interval
        // is 2 + 0.5 * 1.25 = 2.625.
        levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);
    }
}
