/*
 * Sends two Skelebobs at the same moment along fixed lanes, one heading North and one heading
 * South, with no random choice involved. The pack icon falls back to the Skelebob sprite.
 */
using System.Collections.Generic;

public class RattlersPack : EnemyPack
{
	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeEnemyReference
	{
		get { return "Skelebob"; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		participents.Add(new EnemyWaveParticipent { EnemyReference = "Skelebob", SpawnTimeOffset = 0, TravelDirection = Direction.North, HeightOffset = 0f, EliteTrait = EliteTraitType.None });
		participents.Add(new EnemyWaveParticipent { EnemyReference = "Skelebob", SpawnTimeOffset = 0, TravelDirection = Direction.South, HeightOffset = 0f, EliteTrait = EliteTraitType.None });

		return participents;
	}
}
