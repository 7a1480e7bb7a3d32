/*
 * Configures a bandit boss fight against an enlarged, dark grey Crawley boss with no movement
 * speed. It moves by jumping, and enemy waves come faster as the boss loses health.
 * ApplyRunSettings sets the wave interval, size, elite chance and bonus speed.
 * ApplyLoadoutSettings changes the player's resource once it has been initialised.
 * ApplyBossBehaviour casts the boss to Spodey and hooks its movement. OnBossMovementStarted then
 * picks a new facing, tweens a spinning jump and, on landing, restores collision and checks for
 * contact with the player. OnDamageTaken recomputes the spawn interval from the boss's health
 * ratio.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ThreatCrawleyChallenge : BossFightChallengeData
{
	private const float MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 4;
	private const float MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS = 2;
	private const int ENRAGED_WAVE_SIZE = 2;
	private const float ENRAGED_ELITE_CHANCE = 0.33f;
	private const float ENRAGED_ENEMY_SPEED = 0.25f;
	private const float TIME_BETWEEN_MOVEMENTS = 3;

	public override string ClassReference => nameof(BanditClass);
	
	public override List<(System.Type, int)> AddedTalentTypes
	{
		get
		{
			// Each tuple pairs a talent type with its pool size; LuckUpTalent has the largest
			// pool, 16, and the last two have 1 each.
			List<(System.Type talent_type, int pool_size)> added_talent_types = new List<(System.Type talent_type, int pool_size)>();
			added_talent_types.Add((typeof(CritUpTalent), 4));
			added_talent_types.Add((typeof(RangeUpTalent), 6));
			added_talent_types.Add((typeof(ReloadSpeedUpTalent), 8));
			added_talent_types.Add((typeof(HealthUpTalent), 3));
			added_talent_types.Add((typeof(LuckUpTalent), 16));
			added_talent_types.Add((typeof(KnockbackUpTalent), 6));
			added_talent_types.Add((typeof(RapidHandsTalent), 3));
			added_talent_types.Add((typeof(BigShotTalent), 3));
			added_talent_types.Add((typeof(SpreadShotTalent), 3));
			added_talent_types.Add((typeof(TopDollarTalent), 6));
			added_talent_types.Add((typeof(GoldenShotTalent), 1));
			added_talent_types.Add((typeof(LightningRoundsTalent), 1));
			
			return added_talent_types;
		}
	}
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new PowderKegAbility());
			added_abilities.Add(new CoinFlipAbility());
			added_abilities.Add(new QuickDrawAbility());
		
			return added_abilities;
		}
	}
	public override string IconReference => "ThreatCrawley";
	protected override Talent GenerateChallengeRewardTalent()
	{
		return new RegularPatronTalent();
	}
	
	public override string BossEnemyReference => "Crawley";	
	public override int MasteryCompletionRequirement => 10;
	public override int BossEnemyHealthOverride => 1500;
	/// <summary>
	/// With zero speed, the boss changes position only through the jump tween in
	/// OnBossMovementStarted.
	/// </summary>
	public override float BossEnemyMovementSpeedOverride => 0;
	protected override bool ScaleSpeedOnHealthRatio => false;
	public override float BossEnemyScaleOverride => 2.5f;
	public override float BossMaximumWeight => 4;
	public override float BossEnemyAdditionalHeightOffset => 0.75f;
	public override Color BossOverrideColor => new Color(0.35f, 0.35f, 0.35f);
	public override List<string> AddedEnemyReferences
	{
		get
		{
			List<string> added_enemy_references = new List<string>();
			added_enemy_references.Add("Crawley");
			
			return added_enemy_references;
		}
	}
	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
			
		levelManager.BaseTimeBetweenEnemySpawns = MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS;
		levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
		levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
		levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
		levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
	}
	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();
		
		runManager.PlayerInstance.OnResourceInitialised.AddListener(OnResourceInitialised);
	}
	/// <summary>
	/// Waits for OnResourceInitialised so the resource exists before ChangeCurrentResource is
	/// called with 10.
	/// </summary>
	private void OnResourceInitialised()
	{
		runManager.PlayerInstance.Resource.ChangeCurrentResource(10);
	}
	protected override void ApplyBossBehaviour(EnemyUnit boss)
	{
		base.ApplyBossBehaviour(boss);

		// The cast assumes the boss built from BossEnemyReference is a Spodey;
		// OnBossMovementStarted relies on the same cast.
		Spodey spodey = boss as Spodey;
		spodey.OnMovementStarted.AddListener(OnBossMovementStarted);
		spodey.AverageTimeBetweenMovementsOverride = TIME_BETWEEN_MOVEMENTS;
	}
	
	private void OnBossMovementStarted(Unit unit)
	{
		Spodey spodey = bossEnemy as Spodey;
		
		Direction random_direction = Direction.None;
		// Facing swaps between two groups: from None or South it becomes North or East, otherwise
		// South or West, each with a 50% roll. For example, when facing East a roll of 0.3 gives
		// South.
		if (spodey.MovingFaceDirection is Direction.None or Direction.South)
		{
			spodey.MovingFaceDirection = UnityEngine.Random.value < 0.5f ? Direction.North : Direction.East;
		}
		else
		{
			spodey.MovingFaceDirection = UnityEngine.Random.value < 0.5f ? Direction.South : Direction.West;
		}
		random_direction = spodey.MovingFaceDirection;
			
		Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);

		// Collision is turned off and particles on for the jump; the tween's onComplete turns both
		// back.
		bossEnemy.IgnoreCollision = true;
		bossEnemy.SetParticleStatus(true);
			
		// Lands half a unit closer than the current distance, clamped to 0–5.5: from 4 it lands at
		// 3.5, from 8 at 5.5 and from 0.3 at 0.
		float distance = Mathf.Clamp(bossEnemy.DistanceFromPlayer - 0.5f, 0, 5.5f);
		// The target lies along the direction opposite the new facing, scaled by that distance, so
		// facing random_direction points back toward the origin.
		Vector3 new_position = InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * distance;
		// One jump of height 1 lasting NextMovementDuration; the rotation is a separate tween, two
		// full turns (720°) over 1 unit of time.
		Tween move_tween = bossEnemy.transform.DOJump(new_position, 1, 1, spodey.NextMovementDuration);
		bossEnemy.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.FastBeyond360);
		move_tween.onComplete += () =>
		{
			// The landing spot becomes the boss's default position before it faces its new
			// direction.
			bossEnemy.UpdateDefaultPosition();
			bossEnemy.SetFacingDirection(random_direction);
			bossEnemy.IgnoreCollision = false;
			bossEnemy.SetParticleStatus(false);

			// Collision was ignored in flight, so a landing within 1.5 units triggers the
			// collision with the player directly.
			if (bossEnemy.DistanceFromPlayer <= 1.5f)
			{
				bossEnemy.OnUnitCollision(runManager.PlayerInstance);
			}
		};
	}
	protected override void OnDamageTaken(Attack attack)
	{
		base.OnDamageTaken(attack);
		
		// Interpolates by remaining health: full health gives 4, half health gives 3, and the
		// value nears 2 as the boss nears death.
		levelManager.BaseTimeBetweenEnemySpawns = Mathf.Lerp(MIN_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, MAX_ENRAGED_TIME_BETWEEN_ENEMY_SPAWNS, bossEnemy.CurrentHealthRatio);
	}
}
