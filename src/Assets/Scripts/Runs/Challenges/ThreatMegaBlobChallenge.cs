/*
 * Runs a boss fight in which killing the Mega Blob is not the goal. The boss's death does nothing,
 * and the run completes once a kill leaves no enemies alive. Every hit the boss takes throws out
 * one to three Lil' Blobs. Each one jumps away from the boss with collision off before joining the
 * fight, so damage to the boss feeds the crowd that must be cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

#pragma warning disable 0108
#nullable disable warnings

public class ThreatMegaBlobChallenge : BossFightChallengeData 
{
	private const float ELITE_PROBABILITY = 0.25f;
	private const string LIL_BLOB_REFERENCE = "Lil' Blob";

	public override string ClassReference => "WarriorClass";
	public override List<(Type, int)> AddedTalentTypes
	{
		get
		{
			List<(Type, int)> list = new List<(Type, int)>();
			list.Add((typeof(AttackSpeedUpTalent), 8));
			list.Add((typeof(HealthUpTalent), 6));
			list.Add((typeof(CritUpTalent), 10));
			list.Add((typeof(DamageUpTalent), 3));
			list.Add((typeof(KnockbackUpTalent), 10));
			list.Add((typeof(ParryUpTalent), 4));
			list.Add((typeof(DaggersTalent), 2));
			list.Add((typeof(VictoryPoseTalent), 2));
			list.Add((typeof(BluntComboTalent), 3));
			list.Add((typeof(GrindstoneTalent), 1));
			list.Add((typeof(MaximumRageUpTalent), 4));
			return list;
		}
	}
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> list = new List<Ability>();
			list.Add(new FrenzyAbility());
			list.Add(new AxeTossAbility());
			list.Add(new BladestormAbility());
			return list;
		}
	}
	public override string IconReference => "SummonMegaBlob";

	protected override Talent GenerateChallengeRewardTalent()
	{
		return new RegularWorkoutTalent();
	}
	public override string BossEnemyReference => "Mega Blob";
	public override int BossEnemyHealthOverride => 1000;
	public override float BossEnemyMovementSpeedOverride => 0.5f;
	public override float BossEnemyScaleOverride => 2f;
	public override float BossMaximumWeight => 2.0f;
	public override float BossEnemyAdditionalHeightOffset => 1.55f;
	public override Color BossOverrideColor => new Color(0f, 0.33f, 1f);
	public override int MasteryCompletionRequirement => 10;

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // Assigned, not added, so any earlier bonus health ratio is replaced by 0.5.
        levelManager.CurrentEnemyBonusHealthRatio = 0.5f;
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
		levelManager.TestingEnemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == LIL_BLOB_REFERENCE);
    }

    /// <summary>
    /// Any kill triggers the check, boss or not. When the living count reaches zero, remaining
    /// enemies are killed and the run completes.
    /// </summary>
    private void OnEnemyKilled(Unit enemy)
    {
		if(levelManager.LivingEnemyUnits.Count > 0)
		{
			return;
		}

		levelManager.KillAllEnemies();
		runManager.CompleteRun();
    }

    /// <summary>
    /// Left empty so the boss's death does not end the fight; completion comes from OnEnemyKilled.
    /// </summary>
    protected override void OnBossDied(Unit unit)
    {
        //Do nothing.
    }

    protected override void OnDamageTaken(Attack attack)
    {
        base.OnDamageTaken(attack);

		EnemyUnit bone_pile_enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == LIL_BLOB_REFERENCE);
		
        // Integer Random.Range excludes the upper bound, so each hit spawns 1, 2 or 3 blobs.
        for(int i = UnityEngine.Random.Range(1, 4), j = 0; j < i; j++)
		{
			Direction direction = InputManager.GetRandomDirection();
			Spawnpoint spawn_point = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == direction);

            EnemyUnit new_bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(bone_pile_enemy, spawn_point);

			// A 25% roll gives a random elite trait. Otherwise the spawn takes the boss's blue
			// override colour.
			if(UnityEngine.Random.value < ELITE_PROBABILITY)
			{
				new_bone_pile_enemy.SetToRandomEliteTrait();
			}
			else
			{
				new_bone_pile_enemy.ApplyRecolour(BossOverrideColor);
            }

			// Each blob starts at the boss with collision off and particles on. The jump's
			// completion callback turns both back and records the landing spot as the default
			// position.
			new_bone_pile_enemy.transform.position = bossEnemy.transform.position;
			new_bone_pile_enemy.IgnoreCollision = true;
			new_bone_pile_enemy.SetParticleStatus(true);

            float min_distance = 3.5f;
            float max_distance = 7.5f;
            // DOJump takes an end position, here the vector for the side opposite the chosen spawn
            // side scaled by 3.5 to 7.5. The jump lasts 1 to 3 seconds.
            Vector3 direction_to_move = InputManager.DirectionVectors[InputManager.GetOppositeDirection(direction)] * UnityEngine.Random.Range(min_distance, max_distance);
            float duration = UnityEngine.Random.Range(1f, 3f);

            Tween jump_tween = new_bone_pile_enemy.transform.DOJump(direction_to_move, 1f, 1, duration);
			// Two full turns about z over one second. FastBeyond360 keeps the 720 degrees from
			// collapsing to no rotation.
			new_bone_pile_enemy.transform.DORotate(new Vector3(0f, 0f, 2f * 360f), 1f, RotateMode.FastBeyond360);
            
			jump_tween.onComplete += () =>
            {
                new_bone_pile_enemy.UpdateDefaultPosition();
                new_bone_pile_enemy.IgnoreCollision = false;
                new_bone_pile_enemy.SetParticleStatus(false);
            };
        }
    }
}
