/*
 * Sets up a wizard boss fight against an enlarged Smushroom, with a fixed talent pool and four
 * abilities. When the boss enrages, OnEnraged switches the level to waves of exactly four enemies,
 * adds elite chance and bonus speed, and sets isEnraged. From then on, every hit on the boss
 * derives the spawn delay again from its health ratio. Before the enrage, OnDamageTaken only runs
 * the base handling. The fight therefore depends on the order of events: the enrage listener is
 * attached in ApplyBossBehaviour, and the isEnraged flag alone gates the later updates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ThreatSmushroomChallenge : BossFightChallengeData
{
    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 3f;
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 1.5f;
    private const int ENRAGED_WAVE_SIZE = 4;
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 0.3f;

    /// <summary>
    /// Stays false until OnEnraged runs. Nothing in this class sets it back.
    /// </summary>
    private bool isEnraged;

    public override string ClassReference => "WizardClass";

    public override System.Collections.Generic.List<(System.Type, int)> AddedTalentTypes => new()
    {
        (typeof(AttackSpeedUpTalent), 12),
        (typeof(HealthUpTalent), 6),
        (typeof(MaximumMPTalent), 11),
        (typeof(MPRegenRateTalent), 12),
        (typeof(AbilityPowerUpTalent), 15),
        (typeof(CooldownReductionTalent), 12),
        (typeof(ExperienceUpTalent), 5),
        (typeof(UntamedKnowledgeTalent), 1),
        (typeof(StraightFlushTalent), 3),
        (typeof(EtherealKnowledgeTalent), 2)
    };

    public override System.Collections.Generic.List<Ability> AddedAbilities => new()
    {
        new KnowledgeIsPowerAbility(),
        new FireballAbility(),
        new FrostNovaAbility(),
        new LightningBoltAbility()
    };

    public override string IconReference => "MegaMush";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new EldarTalent();
    }

    public override string BossEnemyReference => "Smushroom";

    public override int MasteryCompletionRequirement => 25;

    public override int BossEnemyHealthOverride => 2750;

    public override float BossEnemyMovementSpeedOverride => -1f;
    protected override bool ScaleSpeedOnHealthRatio => false;

    public override float BossEnemyScaleOverride => 3.5f;

    public override float BossMaximumWeight => 4f;

    public override float BossEnemyAdditionalHeightOffset => 1.25f;

    public override Color BossOverrideColor => Color.white;

    public override List<string> AddedEnemyReferences => new()
    {
        "Smushroom",
        "Monch",
        "Lorge"
    };

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // The legendary pool drops this one talent type for the run.
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));
    }

    protected override void ApplyBossBehaviour(EnemyUnit boss)
    {
        base.ApplyBossBehaviour(boss);
        boss.SetHologramEffectEnabledState(true);
        // A direct cast throws InvalidCastException if the boss unit is not a Squisher.
        Squisher squisher = (Squisher) boss;
        squisher.MaxEnrageTime = 1_000f;
        squisher.OnEnraged.AddListener(OnEnraged);
    }

    protected override void OnDamageTaken(Attack attack)
    {
        base.OnDamageTaken(attack);
        if (isEnraged)
        {
            // Mathf.Lerp clamps the ratio to 0 to 1, giving 1.5 at zero health and 3 at full
            // health. At 40% health the delay is 1.5 + 0.4 × 1.5 = 2.1.
            levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);
        }
    }

    private void OnEnraged()
    {
        // The delay is set once from the current ratio when the boss enrages. Setting isEnraged
        // last starts OnDamageTaken's updates only after all the wave settings are in place.
        levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
        isEnraged = true;
    }
}
