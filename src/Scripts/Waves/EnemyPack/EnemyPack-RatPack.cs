/*
 * Sends four infested Tatties down one random lane in a diamond shape. One leads at 0 seconds, two
 * follow side by side at 1 second with offsets of -0.5 and +0.5, and the last trails at 2 seconds
 * on the centre line.
 */
using System.Collections.Generic;
using UnityEngine;

public class RatPackPack : EnemyPack
{
	private const int TATTYS_TO_SPAWN = 4;

	private List<float> heightOffsets = new List<float>() { 0, -0.5f, 0.5f, 0 };
	private List<float> spawnDelays = new List<float>() { 0, 1, 1, 2 };

	public override string Description
	{
		// The localized description has a {0} placeholder, which receives the Tatty count.
		get { return string.Format(base.Description, TATTYS_TO_SPAWN); }
	}

	/// <summary>
	/// The base Reference removes every "Pack" from the class name, so "RatPackPack" would become
	/// just "Rat". This override restores the localization key to "RatPack".
	/// </summary>
	protected override string LocalizationReference
	{
		get { return "RatPack"; }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeEnemyReference
	{
		get { return "Tatty"; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		Direction travel_direction = InputManager.GetRandomDirection();
		for (int i = 0; i < TATTYS_TO_SPAWN; i++)
		{
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Tatty", SpawnTimeOffset = spawnDelays[i], TravelDirection = travel_direction, HeightOffset = heightOffsets[i], EliteTrait = EliteTraitType.Infested });
		}

		return participents;
	}
}
