/*
 * Sends four Dr. Bones with random elite traits, one per Direction value 0 to 3 at 1.5 second
 * steps, and enlarges and strengthens each on spawn.
 */
using System.Collections.Generic;

public class RainbonesPack : EnemyPack {

	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	public override string RepresentativeEnemyReference { get { return "Dr. Bones"; } }
	protected override bool RequiresAdditionalPacks { get { return true; } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		float enemy_wave_spawn_interval = 1.5f;
		for (int i = 0; i < 4; i++) {
			Direction direction = (Direction)i;
			// East and West entries get a 0.25 height offset and the other two sit at 0; offsets
			// are 0, 1.5, 3 and 4.5 seconds.
			enemy_wave_participents.Add(new EnemyWaveParticipent() { EnemyReference = "Dr. Bones", SpawnTimeOffset = i * enemy_wave_spawn_interval, TravelDirection = direction, HeightOffset = direction == Direction.East || direction == Direction.West ? 0.25f : 0f, EliteTrait = EliteTraitType.Random });
		}
		return enemy_wave_participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy) {
		base.OnEnemySpawned(enemy);
		enemy.SetScaleMultiplier(1.25f, 0.5f);
		enemy.SetBonusHealthRatio(0.5f, true);
	}
}
