/*
 * Sets up a boss fight against an enlarged Gulf with a health override of 2000, backed by a spawn
 * table of more Gulfs and Tatty enemies. Run setup resets the reburrow threshold and replaces the
 * enemy list. ApplyBossBehaviour then turns off extra burrowing and listens for the boss
 * surfacing. Each hit that pushes the boss past another tenth of its health re-enables an extra
 * burrow. Each time the boss unburrows, three more Gulfs appear around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0108
#nullable disable warnings

public class ThreatGulfChallenge : BossFightChallengeData 
{
	private const float HEALTH_RATIO_FOR_REBURROW = 0.1f;
	private const int GULFS_TO_SPAWN = 3;
	private const string TATTY_REFERENCE = "Tatty";
	private const float TIME_BETWEEN_SPAWNS = 1.25f;
	private const float ELITE_PROBABILITY = 0.33f;
	private const float ENEMY_BONUS_HEALTH_RATIO = 0.5f;

	public override string ClassReference => "WarriorClass";
	public override List<(Type, int)> AddedTalentTypes
	{
		get
		{
			List<(Type, int)> list = new List<(Type, int)>();
			list.Add((typeof(AttackSpeedUpTalent), 15));
			list.Add((typeof(HealthUpTalent), 8));
			list.Add((typeof(CritUpTalent), 15));
			list.Add((typeof(DamageUpTalent), 5));
			list.Add((typeof(KnockbackUpTalent), 8));
			list.Add((typeof(ParryUpTalent), 8));
			list.Add((typeof(SavageComboTalent), 3));
			list.Add((typeof(LuckyComboTalent), 3));
			list.Add((typeof(FrustrationTalent), 2));
			return list;
		}
	}
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> list = new List<Ability>();
			list.Add(new BladestormAbility());
			list.Add(new AxeTossAbility());
			list.Add(new FrostStrikeAbility());
			list.Add(new FuryUnleashedAbility());
			return list;
		}
	}
	public override string IconReference => "Mountain";
	public override int MasteryCompletionRequirement => 25;

	protected override Talent GenerateChallengeRewardTalent()
	{
		return new BruteTalent();
	}
	public override string BossEnemyReference => "Gulf";
	public override int BossEnemyHealthOverride => 2000;
	public override float BossEnemyMovementSpeedOverride => 0.6f;
	protected override float bossMaximumMovementSpeed => 1.2f;
    public override float BossEnemyScaleOverride => 3.5f;
	public override float BossMaximumWeight => 4f;
	public override float BossEnemyAdditionalHeightOffset => 0.5f;
	public override Color BossOverrideColor => new Color(0.72f, 0.5f, 0.39f);

	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
		// Reset so each run starts its reburrow steps from full health.
		previousHealthRatioForReburrow = 1f;
		// ELITE_PROBABILITY doubles as the Gulf's spawn weight. With weights 0.33 and 1, the Tatty
		// entry carries about three times the Gulf's weight.
		levelManager.CurrentEnemies = new List<EnemySpawn>()
		{
			new EnemySpawn()
			{
				Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference),
				ProbabilityWeight = ELITE_PROBABILITY
			},
			new EnemySpawn()
			{
				Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == TATTY_REFERENCE),
				ProbabilityWeight = 1f
			}
		};
        levelManager.BaseTimeBetweenEnemySpawns = TIME_BETWEEN_SPAWNS;
		levelManager.EnemyEliteProbability = ELITE_PROBABILITY;
		// Added to the existing ratio rather than assigned, so it stacks on any bonus health
		// already set.
		levelManager.CurrentEnemyBonusHealthRatio += ENEMY_BONUS_HEALTH_RATIO;
    }

	protected override void ApplyBossBehaviour(EnemyUnit boss)
	{
        base.ApplyBossBehaviour(boss);
        Gulf gulf = (Gulf)boss;
		gulf.BurrowExitPositionOverride = 8f;
		gulf.CanBurrowAdditionalTime = false;

		gulf.OnUnburrowed.AddListener(OnUnburrowed);
    }

    protected override void OnDamageTaken(Attack attack)
    {
        base.OnDamageTaken(attack);

		// The threshold is one 0.1 step below the last trigger. From 1.0, a hit to 0.85 passes
		// 0.9, stores 0.9 and allows a burrow, and the next trigger needs 0.8. The stored value
		// moves one step per hit, so after a single hit to 0.5, later hits keep triggering until
		// it catches up.
		float reburrow_ratio = previousHealthRatioForReburrow - HEALTH_RATIO_FOR_REBURROW;

		if(bossEnemy.CurrentHealthRatio > reburrow_ratio)
		{
			return;
		}

		previousHealthRatioForReburrow = reburrow_ratio;
		((Gulf)bossEnemy).CanBurrowAdditionalTime = true;
    }

    private void OnUnburrowed(Unit unit)
    {
        // Spawns three Gulf prefabs at the spawnpoint facing the boss's travel direction. Each is
        // then moved to a random point one unit from the boss, because onUnitSphere has length 1.
        for(int i = 0; i < GULFS_TO_SPAWN; i++)
		{
            EnemyUnit gulf_enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference);
            Spawnpoint spawn_point = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == bossEnemy.CurrentTravelDirection);
            EnemyUnit gulf = levelManager.SpawnEnemyAtSpawnPoint(gulf_enemy, spawn_point);
			gulf.transform.position = bossEnemy.transform.position + UnityEngine.Random.onUnitSphere * 1f;
        }
    }

    private float previousHealthRatioForReburrow = 1f;
}
