/*
 * Builds one wave of an infested Lorge and four Flies that all travel the same randomly chosen
 * lane, each with a soft movement speed override of 0.6. The flies come in two pairs, one pair at
 * 0 seconds and one at 2.5 seconds, with the Lorge at 1.25 seconds between them.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutOfSeasonPack : EnemyPack
{
	private const int FLIES_TO_SPAWN = 4;

	/// <summary>
	/// Entries are read by the same loop index as spawnDelays, so flies 0 and 1 spawn together on
	/// opposite sides of the lane, and so do flies 2 and 3. Both lists need at least FLIES_TO_SPAWN
	/// entries.
	/// </summary>
	private List<float> heightOffsets = new List<float>() { 0.5f, -0.5f, 0.5f, -0.5f };
	private List<float> spawnDelays = new List<float>() { 0, 0, 2.5f, 2.5f };

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "Pestilence"; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		Direction travel_direction = InputManager.GetRandomDirection();
		participents.Add(new EnemyWaveParticipent { EnemyReference = "Lorge", SpawnTimeOffset = 1.25f, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.Infested, SoftMovementSpeedOverride = 0.6f });

		for (int i = 0; i < FLIES_TO_SPAWN; i++)
		{
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Fly", SpawnTimeOffset = spawnDelays[i], TravelDirection = travel_direction, HeightOffset = heightOffsets[i], EliteTrait = EliteTraitType.None, SoftMovementSpeedOverride = 0.6f });
		}

		return participents;
	}
}
