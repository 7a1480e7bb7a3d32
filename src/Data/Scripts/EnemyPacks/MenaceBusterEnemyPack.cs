/*
 * Spawns a single Buster from the West as a boss, applying fixed overrides to health, speed,
 * scale, weight, height, colour and collision damage before announcing it to the level manager.
 * When the Buster enrages, its hard movement speed override is raised to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenaceBusterPack : EnemyPack {

	public override string RepresentativeEnemyReference { get { return "Buster"; } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override bool RequiresAdditionalPacks { get { return true; } }
	public int BossEnemyHealthOverride { get { return 400; } }
	public float BossEnemyMovementSpeedOverride { get { return 0.4f; } }
	protected bool ScaleSpeedOnHealthRatio { get { return true; } }
	public float BossEnemyScaleOverride { get { return 3.5f; } }
	public float BossMaximumWeight { get { return 2.0f; } }
	public float BossEnemyAdditionalHeightOffset { get { return 0.75f; } }
	public Color BossOverrideColor { get { return new Color (0f, 1f, 0.9f); } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		enemy_wave_participents.Add(new EnemyWaveParticipent() { EnemyReference = "Buster", SpawnTimeOffset = 0f, TravelDirection = Direction.West, HeightOffset = 0.0f, EliteTrait = EliteTraitType.None });
		return enemy_wave_participents;
	}

	/// <summary>
	/// RefreshStats runs after every stat override is written, and OnBossAdded is invoked last with
	/// the fully configured boss.
	/// </summary>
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
		(enemy as Buster).OnEnrage.AddListener(OnBossEnraged);
		enemy.RefreshStats();
		levelManager.OnBossAdded.Invoke(enemy);
	}

	/// <summary>
	/// The 0.4 soft speed set at spawn stays; only the hard override changes, to 1, and units that
	/// are not enemy units are ignored.
	/// </summary>
	private void OnBossEnraged(Unit unit) {
		EnemyUnit enemy = unit as EnemyUnit;
		if (enemy == null)
			return;
		enemy.HardMovementSpeedOverride = 1f;
	}
}
