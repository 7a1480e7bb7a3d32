/*
 * Sets up a wizard boss fight against a Tatty. The boss prefab itself is the only entry in the
 * spawn pool, and the enraged wave settings apply from the start of the run. On every hit,
 * OnDamageTaken derives the spawn delay from the boss health ratio. Each time health falls another
 * 20% below the last trigger, it lets the boss burrow one more time.
 * previousHealthRatioForReburrow holds the last trigger between hits and starts at full health.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

public class ThreatTattyChallenge : BossFightChallengeData
{
    private const float HEALTH_RATIO_FOR_REBURROW = 0.2f;
    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 4f;
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 2f;
    private const int ENRAGED_WAVE_SIZE = 5;
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 0.5f;

    private float previousHealthRatioForReburrow = 1f;

    public override string ClassReference => "WizardClass";

    public override System.Collections.Generic.List<(System.Type, int)> AddedTalentTypes => new()
    {
        (typeof(AttackSpeedUpTalent), 12),
        (typeof(HealthUpTalent), 6),
        (typeof(MaximumMPTalent), 7),
        (typeof(MPRegenRateTalent), 8),
        (typeof(AbilityPowerUpTalent), 15),
        (typeof(CooldownReductionTalent), 8),
        (typeof(ExperienceUpTalent), 5),
        (typeof(DorbleUpTalent), 1),
        (typeof(ArcaneOrbTalent), 2),
        (typeof(BlazingOrbsTalent), 1)
    };

    public override System.Collections.Generic.List<Ability> AddedAbilities => new()
    {
        new RingTheoryAbility(),
        new MagicMissilesAbility(),
        new TornadoAbility()
    };

    public override string IconReference => "ThreatTatty";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new RegularUpdateTalent();
    }

    public override string BossEnemyReference => "Tatty";

    public override int MasteryCompletionRequirement => 10;

    public override int BossEnemyHealthOverride => 1_000;

    public override float BossEnemyMovementSpeedOverride => 0.3f;
    protected override float bossMaximumMovementSpeed => 0.5f;
    protected override bool ScaleSpeedOnHealthRatio => true;

    public override float BossEnemyScaleOverride => 2.5f;

    public override float BossMaximumWeight => 3f;

    public override float BossEnemyAdditionalHeightOffset => 0.35f;

    public override Color BossOverrideColor => new(0.72f, 0.5f, 0.39f);

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // The only spawn entry is the prefab whose ReferenceName matches BossEnemyReference. If
        // none matches, FirstOrDefault leaves Enemy null.
        levelManager.CurrentEnemies = new List<EnemySpawn>() { new EnemySpawn() { Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault((e) => e.ReferenceName == BossEnemyReference), ProbabilityWeight = 1f} };
        // Starting at the maximum of 4 matches what OnDamageTaken computes at a health ratio of 1.
        levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
    }

    protected override void OnDamageTaken(Attack attack)
    {
        base.OnDamageTaken(attack);

        // Lerp between 2 and 4 by health ratio, so at 50% health the delay is 3.
        levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);

        // Each time it fires, the threshold steps down by 0.2, and it moves at most one step per
        // hit. A hit from 1.0 to 0.5 fires at 0.8. A following hit to 0.45 then fires at 0.6.
        float nextFrictionThreshold = previousHealthRatioForReburrow - HEALTH_RATIO_FOR_REBURROW;
        if (bossEnemy.CurrentHealthRatio > nextFrictionThreshold)
        {
            return;
        }
        // The cast to Gulf throws InvalidCastException unless the boss is one.
        previousHealthRatioForReburrow = nextFrictionThreshold;
        ((Gulf)bossEnemy).CanBurrowAdditionalTime = true;
    }
}
