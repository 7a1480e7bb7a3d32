/*
 * Configures a bandit boss fight against an enlarged Tronk with 4000 health, tinted brown. It adds
 * Treedle Twin, Monch and Tronk to the enemy roster and offers its own talent and ability pools.
 * The boss's movement speed is set to the enraged speed, speed scaling on health ratio is switched
 * on and the maximum movement speed is 0.5. ApplyRunSettings sets waves of three on a 4-unit
 * interval with a 33% elite chance. OnDamageTaken then shortens that interval as the boss's health
 * falls.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThreatTronkChallenge : BossFightChallengeData
{
	private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 4;
	private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 2;
	private const int ENRAGED_WAVE_SIZE = 3;
	private const float ENRAGED_ELITE_CHANCE = 0.33f;
	private const float ENRAGED_ENEMY_SPEED = 0.25f;

	public override string ClassReference => nameof(BanditClass);

	public override List<(System.Type, int)> AddedTalentTypes
	{
		get
		{
			// Pool sizes per talent type; LuckUpTalent at 16 and ReloadSpeedUpTalent at 12 are the
			// largest, and ExtraBarrelTalent at 1 is the smallest.
			List<(System.Type talent_type, int pool_size)> added_talent_types = new List<(System.Type talent_type, int pool_size)>();
			added_talent_types.Add((typeof(CritUpTalent), 8));
			added_talent_types.Add((typeof(RangeUpTalent), 8));
			added_talent_types.Add((typeof(ReloadSpeedUpTalent), 12));
			added_talent_types.Add((typeof(HealthUpTalent), 6));
			added_talent_types.Add((typeof(LuckUpTalent), 16));
			added_talent_types.Add((typeof(KnockbackUpTalent), 10));
			added_talent_types.Add((typeof(FireworkRoundsTalent), 3));
			added_talent_types.Add((typeof(BladedRoundsTalent), 3));
			added_talent_types.Add((typeof(QuickHandsTalent), 2));
			added_talent_types.Add((typeof(RapidHandsTalent), 2));
			added_talent_types.Add((typeof(BigShotTalent), 2));
			added_talent_types.Add((typeof(SpreadShotTalent), 2));
			added_talent_types.Add((typeof(ExtraBarrelTalent), 1));
			
			return added_talent_types;
		}
	}
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new ExcavateAbility());
			added_abilities.Add(new VanishingPowderAbility());
			added_abilities.Add(new PistolsAtDawnAbility());		
			added_abilities.Add(new BottomsUpAbility());		

			return added_abilities;
		}
	}
	public override string IconReference => "BladedRounds";
	protected override Talent GenerateChallengeRewardTalent()
	{
		return new TycoonTalent();
	}
	
	public override string BossEnemyReference => nameof(Tronk);	
	public override int MasteryCompletionRequirement => 25;
	public override int BossEnemyHealthOverride => 4000;
	/// <summary>
	/// Uses the same constant as the enemy bonus speed ratio set in ApplyRunSettings, so changing
	/// ENRAGED_ENEMY_SPEED changes both.
	/// </summary>
	public override float BossEnemyMovementSpeedOverride => ENRAGED_ENEMY_SPEED;
	protected override float bossMaximumMovementSpeed => 0.5f;
	protected override bool ScaleSpeedOnHealthRatio => true;
	public override float BossEnemyScaleOverride => 2.5f;
	public override float BossMaximumWeight => 4;
	public override float BossEnemyAdditionalHeightOffset => 0.75f;
	public override Color BossOverrideColor => new Color(0.72f, 0.5f, 0.39f);
	public override List<string> AddedEnemyReferences
	{
		get
		{
			List<string> added_enemy_references = new List<string>();
			added_enemy_references.Add("Treedle Twin");
			added_enemy_references.Add(nameof(Monch));
			added_enemy_references.Add(nameof(Tronk));
			
			return added_enemy_references;
		}
	}
	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
			
		// Starts at the slowest enraged pace; OnDamageTaken lowers it once the boss has been hit.
		levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
		levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
		levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
		levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
		levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
	}
	
	protected override void OnDamageTaken(Attack attack)
	{
		base.OnDamageTaken(attack);
		
		// A health ratio of 1 keeps the interval at 4, a ratio of 0.25 gives 2.5, and 0 gives 2.
		levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);
	}
}
