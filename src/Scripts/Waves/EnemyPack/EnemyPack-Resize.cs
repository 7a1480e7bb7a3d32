/*
 * Spawns three lanes, each holding a Lil' Blob and a Lorge. The Lorges are staggered at 0, 0.15
 * and 0.3 seconds, while every Lil' Blob spawns at 0. On spawn the two types trade their usual
 * size: the Lorge is shrunk, weakened and sped up, and the Lil' Blob is enlarged, toughened and
 * slowed.
 */
using System.Collections.Generic;

public class ResizePack : EnemyPack
{
	private const int LANES_TO_SPAWN = 3;
	private const float DELAY_BETWEEN_SPAWNS = 0.15f;
	public override string Description
	{
		get { return string.Format(base.Description, LANES_TO_SPAWN); }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "ReloadSpeedUp"; }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		List<Direction> previously_spawned_directions = new List<Direction>();
		for (int i = 0; i < LANES_TO_SPAWN; i++)
		{
			// GetRandomDirection receives every lane picked so far in this loop.
			Direction travel_direction = InputManager.GetRandomDirection(previously_spawned_directions);

			participents.Add(new EnemyWaveParticipent { EnemyReference = "Lorge", SpawnTimeOffset =  DELAY_BETWEEN_SPAWNS * i, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None });
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Lil' Blob", SpawnTimeOffset = 0, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None });

			// The chosen lane is recorded here so that the next iteration's pick receives it.
			previously_spawned_directions.Add(travel_direction);
		}

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		// This hook runs after the base spawn handler has applied the participant's fields, so the
		// scale, health and speed values set here are the ones that stay in effect.
		if (enemy is Lorge lorge)
		{
			enemy.SetScaleMultiplier(0.5f);
			enemy.SetBonusHealthRatio(-0.75f);
			enemy.SoftMovementSpeedOverride = 1.5f;
		}
		if (enemy is LilBlob lil_blob)
		{
			enemy.SetScaleMultiplier(1.75f);
			enemy.SetBonusHealthRatio(6f);
			enemy.SoftMovementSpeedOverride = 0.5f;
		}
	}
}
