/*
 * Makes a single Gulf, entering on the West lane, into a boss that may burrow again each time its
 * health ratio falls another 0.2. OnEnemySpawned stores the boss in currentBossEnemy and resets
 * the health step. OnDamageTaken and OnUnburrowed act on that field, not on their arguments. Each
 * unburrow spawns three more Gulfs around the boss.
 */
using System.Collections.Generic;
using UnityEngine;
public class ThreatGulfPack : EnemyPack
{
	private const float HEALTH_RATIO_FOR_REBURROW = 0.2f;

	private const int GULFS_TO_SPAWN = 3;

	private EnemyUnit currentBossEnemy;

	/// <summary>
	/// This is the health ratio at which the last reburrow was granted. It starts at 1 and steps
	/// down by 0.2.
	/// </summary>
	private float previousHealthRatioForReburrow = 1f;

	public override TalentRarity Rarity => TalentRarity.Legendary;

	public override string RepresentativeEnemyReference => "Gulf";

	public string BossEnemyReference => "Gulf";

	public int BossEnemyHealthOverride => 550;

	public float BossEnemyMovementSpeedOverride => 0.6f;

	protected float bossMaximumMovementSpeed => 1.2f;

	public float BossEnemyScaleOverride => 3.5f;

	public float BossMaximumWeight => 4f;

	public float BossEnemyAdditionalHeightOffset => 0.5f;

	public Color BossOverrideColor => new Color(0.72f, 0.5f, 0.39f);

	protected override bool RequiresAdditionalPacks => true;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
		participents.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Gulf",
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.West,
			HeightOffset = 0f,
			EliteTrait = EliteTraitType.None
		});
		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		previousHealthRatioForReburrow = 1f;
		enemy.MaxHealthPointsOverride = BossEnemyHealthOverride;
		enemy.SoftMovementSpeedOverride = BossEnemyMovementSpeedOverride;
		enemy.ScaleOverride = BossEnemyScaleOverride;
		enemy.WeightOverride = BossMaximumWeight;
		enemy.AdditionalHeightOffset = BossEnemyAdditionalHeightOffset;
		enemy.IsBoss = true;
		enemy.ApplyRecolour(BossOverrideColor);
		enemy.CollisionDamageOverride = 40;
		enemy.RefreshStats();
		Blob blob = enemy as Blob;
		if (!(blob is null))
		{
			blob.BlobsToSpawnOverride = 0;
		}
		levelManager.OnBossAdded.Invoke(enemy);
		currentBossEnemy = enemy;
		// This is a direct cast, so a unit that is not a Gulf throws InvalidCastException here.
		Gulf gulf = (Gulf)enemy;
		// The exit position override is 8 for East or West travel and 6 otherwise. No extra burrow
		// is allowed until the first health step.
		float burrowExitPositionOverride = 6f;
		if (enemy.CurrentTravelDirection == Direction.East || enemy.CurrentTravelDirection == Direction.West)
		{
			burrowExitPositionOverride = 8f;
		}
		gulf.BurrowExitPositionOverride = burrowExitPositionOverride;
		gulf.CanBurrowAdditionalTime = false;
		gulf.OnUnburrowed.AddListener(OnUnburrowed);
		gulf.OnDamageTakenFromAttack.AddListener(OnDamageTaken);
	}

	protected void OnDamageTaken(Attack attack)
	{
		// Example: from 1.0 the threshold is 0.8. At a ratio of 0.8 or below, the step becomes 0.8
		// and a burrow is allowed, and the next threshold is 0.6. Only one step is taken per
		// damage event, even when a hit passes several thresholds.
		float threshold = previousHealthRatioForReburrow - 0.2f;
		if (!(currentBossEnemy.CurrentHealthRatio > threshold))
		{
			previousHealthRatioForReburrow = threshold;
			((Gulf)currentBossEnemy).CanBurrowAdditionalTime = true;
		}
	}

	private void OnUnburrowed(Unit unit)
	{
		for (int i = 0; i < 3; i++)
		{
			EnemyUnit enemy_to_spawn = System.Linq.Enumerable.FirstOrDefault(levelManager.AllEnemyPrefabs, (EnemyUnit e) => e.ReferenceName == BossEnemyReference);
			Spawnpoint spawnpoint_facing_direction = System.Linq.Enumerable.FirstOrDefault(levelManager.Spawnpoints, (Spawnpoint s) => s.FaceDirection == currentBossEnemy.CurrentTravelDirection);
			// Each extra Gulf spawns with no elite trait at the spawnpoint facing the boss's
			// travel direction. It is then moved to a random point exactly 1 unit from the boss.
			levelManager.SpawnEnemyAtSpawnPoint(enemy_to_spawn, spawnpoint_facing_direction, EliteTraitType.None).transform.position = currentBossEnemy.transform.position + Random.onUnitSphere * 1f;
		}
	}
}
