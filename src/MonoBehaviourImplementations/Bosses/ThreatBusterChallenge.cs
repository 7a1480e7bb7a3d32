/*
 * Sets up a summoner boss fight against a large, slow, recoloured "Buster" boss, and adds talents,
 * abilities and an extra enemy type to the run. ApplyRunSettings fixes waves at two enemies with a
 * one-in-three elite chance and a 1.5 s spawn interval. ApplyBossBehaviour subscribes to the
 * boss's enrage event. After that, every hit on the boss shortens the level's spawn interval as
 * the boss loses health. Enrage raises the boss's speed and sets a flag that turns off the base
 * class's health-based speed scaling.
 */
using System;
using System.Collections.Generic;
using Febucci.UI.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ThreatBusterChallenge : BossFightChallengeData
{
    /// <summary>
    /// ApplyRunSettings starts from the upper bound, which equals the lerp in OnDamageTaken at a
    /// health ratio of 1.
    /// </summary>
    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 1.5f; // Upper bound for dynamic scaling
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 1.2f; // Lower bound when boss is very low
    private const int ENRAGED_WAVE_SIZE = 2;
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 1f;
    
    /// <summary>
    /// Only OnBossEnraged sets this, and nothing in this class resets it. ScaleSpeedOnHealthRatio
    /// reads it, so enrage turns off health-based speed scaling.
    /// </summary>
    private bool bossHasEnraged;
    
    public override string ClassReference => "SummonerClass";

    /// <summary>
    /// Each read builds a new list, so a caller that changes the result does not affect later
    /// reads.
    /// </summary>
    public override List<(Type, int)> AddedTalentTypes => new()
    {
        (typeof(HelperDamageUpTalent), 3),
        (typeof(HealthUpTalent), 4),
        (typeof(MaximumMPTalent), 6),
        (typeof(CooldownReductionTalent), 10),
        (typeof(LifestealUpTalent), 3),
        (typeof(MPRegenRateTalent), 8),
        (typeof(ExperienceUpTalent), 5),
        (typeof(TenaciousDemonsTalent), 2),
        (typeof(GraveSacrificeTalent), 2),
        (typeof(BombHelperTalent), 2),
        (typeof(FlameHelperTalent), 2),
        (typeof(BlightShellTalent), 2),
        (typeof(PotionShellsTalent), 2)
    };
    
    public override List<Ability> AddedAbilities => new()
    {
        new CallOfTheHauntedAbility(),
        new GigantifyAbility(),
        new SnailOfArrowsAbility()
    };

    public override string IconReference => "GhastlySacrifice";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new RegularTrainingTalent();
    }

    // Boss reference
    public override string BossEnemyReference => "Buster";
    
    public override int MasteryCompletionRequirement => 10;
    
    public override int BossEnemyHealthOverride => 1350;
    public override float BossEnemyMovementSpeedOverride => 0.2f;
    protected override float bossMaximumMovementSpeed => 0.2f;
    
    /// <summary>
    /// The expression is evaluated again on every read, so it turns false as soon as the enrage
    /// handler runs.
    /// </summary>
    protected override bool ScaleSpeedOnHealthRatio => !bossHasEnraged;

    public override float BossEnemyScaleOverride => 3.5f;
    public override float BossMaximumWeight => 3.25f;
    public override float BossEnemyAdditionalHeightOffset => 0.75f;
    
    public override Color BossOverrideColor => new Color(0, 1, 0.9f);

    public override List<string> AddedEnemyReferences => new()
    {
        "Buster"
    };

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // This is only the starting interval; OnDamageTaken overwrites it on every hit.
        levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
    }
    
    protected override void ApplyBossBehaviour(EnemyUnit boss)
    {
        // The cast needs the spawned boss to be a Buster; any other EnemyUnit throws
        // InvalidCastException.
        base.ApplyBossBehaviour(boss);
        ((Buster)boss).OnEnrage.AddListener(OnBossEnraged);
    }

    private void OnBossEnraged(Unit unit)
    {
        // A hard override of 1 replaces the 0.2 speed used before enrage, and the flag set next
        // stops the base class from rescaling it.
        bossEnemy.HardMovementSpeedOverride = 1f;
        bossHasEnraged = true;
    }

    protected override void OnDamageTaken(Attack attack)
    {
        // The base handler runs first, and the interval is then recomputed from the current health
        // ratio, which Mathf.Lerp clamps to 0..1. For example, at half health it becomes 1.2 + 0.3
        // × 0.5 = 1.35 s.
        base.OnDamageTaken(attack);
        
        // Dynamically adjust the spawn rate as the boss loses health using a lerp
        levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, 
                                                            MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, 
                                                            bossEnemy.CurrentHealthRatio);
    }
}
