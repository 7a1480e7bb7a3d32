/*
 * Spawns one Crawley from the West as a boss with fixed stat overrides, then drives its movement
 * as a Spodey: every time a movement starts, the boss picks a new facing direction, leaps with a
 * DOTween jump and spin, and on landing faces that direction and collides with the player if
 * close. Collision and particle status are switched off for the leap and restored in the tween's
 * completion callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class MenaceCrawleyPack : EnemyPack {

	private const float TIME_BETWEEN_MOVEMENTS = 2f;

	public override string RepresentativeEnemyReference { get { return "Crawley"; } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	public int BossEnemyHealthOverride { get { return 300; } }
	public float BossEnemyMovementSpeedOverride { get { return 0.5f; } }
	protected bool ScaleSpeedOnHealthRatio { get { return true; } }
	public float BossEnemyScaleOverride { get { return 2; } }
	public float BossMaximumWeight { get { return 2.0f; } }
	public float BossEnemyAdditionalHeightOffset { get { return 1.55f; } }
	public Color BossOverrideColor { get { return new Color (0.35f, 0.35f, 0.35f); } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		enemy_wave_participents.Add(new EnemyWaveParticipent() { EnemyReference = "Crawley", SpawnTimeOffset = 0f, TravelDirection = Direction.West, HeightOffset = 0.0f, EliteTrait = EliteTraitType.None });
		return enemy_wave_participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy) {
		base.OnEnemySpawned(enemy);
		enemy.MaxHealthPointsOverride = BossEnemyHealthOverride;
		enemy.SoftMovementSpeedOverride = BossEnemyMovementSpeedOverride;
		enemy.ScaleOverride = BossEnemyScaleOverride;
		enemy.WeightOverride = BossMaximumWeight;
		enemy.AdditionalHeightOffset = BossEnemyAdditionalHeightOffset;
		enemy.IsBoss = true;
		enemy.ApplyRecolour(BossOverrideColor);
		enemy.CollisionDamageOverride = 25;
		enemy.RefreshStats();
		levelManager.OnBossAdded.Invoke(enemy);
		// The spawned Crawley is cast to Spodey to reach its movement event and timing; the
		// average gap between movements is set to 2 seconds.
		Spodey spodey = (Spodey)enemy;
		spodey.OnMovementStarted.AddListener(OnBossMovementStarted);
		spodey.AverageTimeBetweenMovementsOverride = TIME_BETWEEN_MOVEMENTS;
	}

	private void OnBossMovementStarted(Unit unit) {
		Spodey spodey_boss = (Spodey)unit;
		var random_direction = Direction.None;
		// Facing cycles between two groups: from None or South the boss turns North or East, from
		// any other direction it turns None or West, each with even odds.
		if (spodey_boss.MovingFaceDirection == Direction.None || spodey_boss.MovingFaceDirection == Direction.South)
			spodey_boss.MovingFaceDirection = UnityEngine.Random.value < 0.5f ? Direction.North : Direction.East;
		else	spodey_boss.MovingFaceDirection = UnityEngine.Random.value < 0.5f ? Direction.None : Direction.West;
		random_direction = spodey_boss.MovingFaceDirection;
		Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);

		spodey_boss.IgnoreCollision = true;
		spodey_boss.SetParticleStatus(is_particle: true);
		// Jump length is the distance to the player minus 0.5, clamped to 0 to 5.5; for example a
		// distance of 4 gives 3.5 and a distance of 9 gives 5.5.
		float jump_distance = Mathf.Clamp(spodey_boss.DistanceFromPlayer - 0.5f, 0f, 5.5f);
		Vector3 jump_target_position = (InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * jump_distance);
		Tween tween = spodey_boss.transform.DOJump(jump_target_position, 1f, 1, spodey_boss.NextMovementDuration);
		// The spin is two full turns over 1 second, independent of the jump's
		// NextMovementDuration.
		spodey_boss.transform.DORotate(new Vector3 (0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
		tween.onComplete += delegate {
			spodey_boss.UpdateDefaultPosition();
			spodey_boss.SetFacingDirection(random_direction);
			spodey_boss.IgnoreCollision = false;
			spodey_boss.SetParticleStatus(is_particle: false);
			// Landing within 1.5 units of the player counts as a collision with it.
			if (spodey_boss.DistanceFromPlayer <= 1.5f)
				spodey_boss.OnUnitCollision(runManager.PlayerInstance);
		};
	}
}
