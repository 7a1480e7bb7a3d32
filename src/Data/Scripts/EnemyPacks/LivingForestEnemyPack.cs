/*
 * Builds a wave of Tronks, TRONKS_TO_SPAWN per side across four sides, each with a random elite
 * trait and a 0.25 bonus health ratio.
 */
using System.Collections.Generic;

public class LivingForestPack : EnemyPack {

	private const int TRONKS_TO_SPAWN = 1;

	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	public override string RepresentativeEnemyReference { get { return "Tronk"; } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		float enemy_wave_spawn_interval = 1.5f;
		int total_sides = 4;
		int total_enemies = TRONKS_TO_SPAWN;
		for (int i_side = 0; i_side < total_sides; i_side++) {
			for (int i = 0; i < total_enemies; i++) {
				// Heights alternate by index within a side, even indices at +0.25 and odd at
				// -0.25; with TRONKS_TO_SPAWN at 1 every Tronk spawns at offset 0 and height
				// +0.25.
				float height_offset = (i % 2) == 0 ? 0.25f : -0.25f;
				enemy_wave_participents.Add(new EnemyWaveParticipent() { EnemyReference = "Tronk", SpawnTimeOffset = i * enemy_wave_spawn_interval, TravelDirection = (Direction)i_side, HeightOffset = height_offset, EliteTrait = EliteTraitType.Random, BonusHealthRatio = 0.25f });
			}
		}
		return enemy_wave_participents;
	}
}
