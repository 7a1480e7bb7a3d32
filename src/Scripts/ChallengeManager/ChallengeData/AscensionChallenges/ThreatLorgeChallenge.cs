/*
 * Sets up an Alchemist boss fight in which the regular spawn table holds only the boss's own enemy
 * type. ApplyRunSettings configures fixed waves of three, a one-third elite chance and speed and
 * health bonus ratios, then subscribes a one-shot talent listener. The first talent learnt after
 * that sets the second ingredients on the first three abilities and raises every ability's
 * charges, then the listener removes itself. Each damage notification from the base class moves
 * the spawn interval between 2 and 4 seconds according to the boss's current health ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ThreatLorgeChallenge : BossFightChallengeData
{
    /// <summary>
    /// Bounds for the spawn interval: ApplyRunSettings starts it at the maximum, and OnDamageTaken
    /// moves it toward the minimum as the boss's health ratio falls.
    /// </summary>
    private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 4f;
    private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 2f;
    private const int ENRAGED_WAVE_SIZE = 3;
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 2f;
    /// <summary>
    /// Negative value passed as the level manager's enemy health bonus ratio, unlike the positive
    /// speed ratio above.
    /// </summary>
    private const float ENEMY_HEALTH_RATIO = -0.75f;

    public override string ClassReference => "AlchemistClass";
    public override List<(Type, int)> AddedTalentTypes => new List<(Type, int)>
    {
        (typeof(HealthUpTalent), 6),
        (typeof(CooldownReductionTalent), 11),
        (typeof(AbilityPowerUpTalent), 15),
        (typeof(InfernalSigilTalent), 2),
        (typeof(GlacialSigilTalent), 2),
        (typeof(HourglassCollectorTalent), 2),
        (typeof(GummyBearCollectorTalent), 2),
        (typeof(ChocolateCollectorTalent), 1),
    };
    public override List<Ability> AddedAbilities => new List<Ability>
    {
        new PotionBoltAbility(),
        new PotionWaveAbility(),
        new PotionNovaAbility()
    };
    public override string IconReference => "SummonLorge";
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new RegularPracticeTalent();
    }
    public override string BossEnemyReference => "Lorge";
    public override int MasteryCompletionRequirement => 10;
    public override int BossEnemyHealthOverride => 2500;
    public override float BossEnemyMovementSpeedOverride => 0.1f;
    protected override float bossMaximumMovementSpeed => 0.2f;
    protected override bool ScaleSpeedOnHealthRatio => true;
    public override float BossEnemyScaleOverride => 3f;
    public override float BossMaximumWeight => 3f;
    public override float BossEnemyAdditionalHeightOffset => 1.5f;
    public override Color BossOverrideColor => new Color(1f, 0.17f, 0f);
    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // Replaces the whole spawn table with one entry; FirstOrDefault yields null for the prefab
        // if no enemy has the boss's reference name.
        levelManager.CurrentEnemies = new List<EnemySpawn>()
        {
            new EnemySpawn
            {
                Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference),
                ProbabilityWeight = 1f,
            }
        };
        levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
        levelManager.CurrentEnemyBonusHealthRatio = ENEMY_HEALTH_RATIO;

        // The handler unsubscribes itself at its end, so its effect happens once, on the first
        // talent learnt after run settings are applied.
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }
    private void OnTalentLearnt(Talent talent)
    {
        // Indexes 0 to 2 require the character sheet to hold at least three abilities when the
        // first talent is learnt.
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Mageleaf;
        runManager.CharacterSheet.Abilities[1].SecondIngredient = HerbType.Bubblebloom;
        runManager.CharacterSheet.Abilities[2].SecondIngredient = HerbType.Mageleaf;

        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            Ability a = runManager.CharacterSheet.AbilityList[i];
            if (a != null)
            {
                // EffectiveMaxCharges is read before the addition is raised, so the bonus is five
                // times the current maximum; e.g. a maximum of 3 adds 15 to the cap and grants 15
                // charges.
                int increase_amount = a.EffectiveMaxCharges * 5;
                a.AbilitySpecificChargesAddition += increase_amount;
                a.GainCharges(increase_amount);
            }
        }
        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
    protected override void OnDamageTaken(Attack attack)
    {
        base.OnDamageTaken(attack);
        // Lerp(2, 4, ratio): a health ratio of 1 gives 4 s between spawns, 0.5 gives 3 s and 0
        // gives 2 s, so spawns speed up as the boss loses health.
        levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);
    }
}
