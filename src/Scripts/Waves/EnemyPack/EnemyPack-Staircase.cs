/*
 * Sends three Lil' Blobs down one random lane at 0, 1.5 and 3 seconds, each one bigger and tougher
 * than the one before. The second blob uses scale 1.25 with bonus health 2, and the third uses 1.5
 * with 3. The base spawn handler applies these values from the participant fields.
 */
using System.Collections.Generic;

public class StaircasePack : EnemyPack
{
	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "MarketSurge"; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		Direction travel_direction = InputManager.GetRandomDirection();

		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
		participents.Add(new EnemyWaveParticipent { EnemyReference = "Lil' Blob", SpawnTimeOffset = 0, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None });
		// ScaleMultiplier is only applied when it is positive, and BonusHealthRatio is always
		// passed to SetBonusHealthRatio.
		participents.Add(new EnemyWaveParticipent { EnemyReference = "Lil' Blob", SpawnTimeOffset = 1.5f, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None, ScaleMultiplier = 1.25f, BonusHealthRatio = 2f });
		participents.Add(new EnemyWaveParticipent { EnemyReference = "Lil' Blob", SpawnTimeOffset = 3f, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.None, ScaleMultiplier = 1.5f, BonusHealthRatio = 3f });

		return participents;
	}
}
