/*
 * Spawns one Tatty from the West as a boss with fixed stat overrides and watches its attack
 * damage. Each time its health ratio falls another 0.2 below the last trigger point, the hit unit,
 * cast to Gulf, is allowed one more burrow.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenaceTattyPack : EnemyPack {

	public override string RepresentativeEnemyReference { get { return "Tatty"; } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override bool RequiresAdditionalPacks { get { return true; } }
	public int BossEnemyHealthOverride { get { return 200; } }
	public float BossEnemyMovementSpeedOverride { get { return 0.5f; } }
	protected bool ScaleSpeedOnHealthRatio { get { return true; } }
	public float BossEnemyScaleOverride { get { return 2; } }
	public float BossMaximumWeight { get { return 0.75f; } }
	public float BossEnemyAdditionalHeightOffset { get { return 0.35f; } }
	public Color BossOverrideColor { get { return new Color (0.72f, 0.50f, 0.39f); } }

	/// <summary>
	/// Health ratio at which the last reburrow was granted; it is reset to 1 on each boss spawn.
	/// </summary>
	private float previousHealthRatioForReburrow = 1f;
	private const float HEALTH_RATIO_FOR_REBURROW = 0.2f;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		enemy_wave_participents.Add(new EnemyWaveParticipent() { EnemyReference = "Tatty", SpawnTimeOffset = 0f, TravelDirection = Direction.West, HeightOffset = 0.0f, EliteTrait = EliteTraitType.None });
		return enemy_wave_participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy) {
		base.OnEnemySpawned(enemy);
		previousHealthRatioForReburrow = 1f;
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
		levelManager.OnBossAdded.Invoke(enemy);
	}

	protected void OnDamageTaken(Attack attack) {
		// The threshold is the last trigger point minus 0.2: from 1 the first grant comes at or
		// below 0.8, then 0.6, 0.4 and so on.
		float health_ratio_delta = previousHealthRatioForReburrow - HEALTH_RATIO_FOR_REBURROW;
		var hit_enemy = attack.MostRecentEnemyHit;
		if (hit_enemy.CurrentHealthRatio > health_ratio_delta)
			return;
		// Only one step is taken per hit, so a hit from 1 straight to 0.5 grants once and the next
		// hit, still below 0.6, grants again.
		previousHealthRatioForReburrow = health_ratio_delta;
		Gulf gulf = (Gulf)hit_enemy;
		gulf.CanBurrowAdditionalTime = true;
	}
}
