/*
 * Spawns one Mega Blob from the West as a boss and, on attack damage, flings extra enemies out of
 * it. Stats and spawn tuning are virtual members a subclass may override. Each qualifying hit
 * picks an enemy reference from a pool, spawns several at random non-West spawn points, moves them
 * onto the hit boss and sends them off in a spinning jump tween, with collision and particle
 * status restored when the jump ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class MenaceMegaBlobPack : EnemyPack {

	public override string RepresentativeTalentIcon { get { return "SummonMegaBlob"; } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override bool RequiresAdditionalPacks { get { return true; } }
	public virtual int BossEnemyHealthOverride { get { return 200; } }
	public virtual float BossEnemyMovementSpeedOverride { get { return 0.5f; } }
	protected bool ScaleSpeedOnHealthRatio { get { return true; } }
	public virtual float BossEnemyScaleOverride { get { return 2; } }
	public virtual float BossMaximumWeight { get { return 2.0f; } }
	public virtual float BossEnemyAdditionalHeightOffset { get { return 1.55f; } }
	public virtual Color BossOverrideColor { get { return new Color (0, 0.33f, 1); } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		enemy_wave_participents.Add(new EnemyWaveParticipent() { EnemyReference = "Mega Blob", SpawnTimeOffset = 0f, TravelDirection = Direction.West, HeightOffset = 0.0f, EliteTrait = EliteTraitType.None });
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
		enemy.OnDamageTakenFromAttack.AddListener(OnDamageTaken);
		Blob blob = enemy as Blob;
		if (blob != null)
			blob.BlobsToSpawnOverride = 0;
		levelManager.OnBossAdded.Invoke(enemy);
	}

	protected virtual float eliteProbability { get { return 0.25f; } }
	protected virtual float minTimeBetweenSpawns { get { return 1.25f; } }
	private List<string> enemiesToSpawnPool = new List<string> ();
	protected virtual List<string> GetEnemiesToSpawnPool() { var list = new List<string>(); list.Add("Lil' Blob"); return list; }
	protected virtual int minimumSpawnsPerHit { get { return 1; } }
	protected virtual int maximumSpawnsPerHit { get { return 4; } }
	/// <summary>
	/// Time of the last spawn burst, shared across the whole pack instance.
	/// </summary>
	private float lastSpawnTime = 0f;
	protected virtual void OnDamageTaken(Attack attack) {

		// Bursts are at least minTimeBetweenSpawns apart, 1.25 seconds by default, so a hit 0.8
		// seconds after the last burst spawns nothing.
		if (Time.time - lastSpawnTime < minTimeBetweenSpawns)
			return;

		// The pool is filled from GetEnemiesToSpawnPool when empty, which by default gives just
		// Lil' Blob.
		if (enemiesToSpawnPool.Count <= 0)
			enemiesToSpawnPool = GetEnemiesToSpawnPool();
		lastSpawnTime = Time.time;
		string boss_enemy_reference = enemiesToSpawnPool[UnityEngine.Random.Range(0, enemiesToSpawnPool.Count)];
		EnemyUnit target_enemy_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == boss_enemy_reference);

		// Unity's integer Random.Range excludes the upper bound, so the defaults 1 and 4 give one
		// to three spawns.
		int spawn_count = UnityEngine.Random.Range(minimumSpawnsPerHit, maximumSpawnsPerHit);
		for (int i = 0; i < spawn_count; i++) {
			var excluded_directions = new List<Direction>();
			excluded_directions.Add(Direction.West);
			Direction random_direction = InputManager.GetRandomDirection(excluded_directions);
			Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
			EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(target_enemy_prefab, spawnpoint, EliteTraitType.None);
			// Each spawn independently becomes a random elite with probability eliteProbability,
			// 0.25 by default; the rest take the boss colour.
			if (UnityEngine.Random.value < eliteProbability) {
				bone_pile_enemy.SetToRandomEliteTrait();
			} else {
				bone_pile_enemy.ApplyRecolour(BossOverrideColor);
			}
			// The spawn point only sets the unit up; it is then moved onto the boss that was hit
			// and jumps from there.
			bone_pile_enemy.transform.position = attack.MostRecentEnemyHit.transform.position;
			bone_pile_enemy.IgnoreCollision = true;
			bone_pile_enemy.SetParticleStatus(is_particle: true);
			float jump_distance_min = 3.5f;
			float jump_distance_max = 7.5f;
			// The jump target is the vector opposite the drawn direction scaled by 3.5 to 7.5,
			// with a 1 to 3 second jump and a 1 second double spin.
			Vector3 jump_target_position = (InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * UnityEngine.Random.Range(jump_distance_min, jump_distance_max));
			float jump_duration = UnityEngine.Random.Range(1f, 3f);
			Tween tween = bone_pile_enemy.transform.DOJump(jump_target_position, 1f, 1, jump_duration);
			bone_pile_enemy.transform.DORotate(new Vector3 (0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
			tween.onComplete += delegate {
				bone_pile_enemy.UpdateDefaultPosition();
				bone_pile_enemy.IgnoreCollision = false;
				bone_pile_enemy.SetParticleStatus(is_particle: false);
			};
		}
	}
}
