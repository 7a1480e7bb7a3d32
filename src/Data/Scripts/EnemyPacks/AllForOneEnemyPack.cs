/*
 * Builds a wave with one plain participant per enemy prefab that the level manager lists as
 * current or unlockable, all heading in one random direction.
 */
using System.Collections.Generic;

public class AllForOnePack : EnemyPack {
	public override string RepresentativeTalentIcon { get { return "MysteryTalent"; } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		List<EnemyUnit> all_enemies = Manager.Get<LevelManager>().AllCurrentAndUnlockableEnemyPrefabs;
		float enemy_wave_spawn_start_offset = 1.0f;

		Direction random_direction = InputManager.GetRandomDirection();
		// Every participant gets the same 1.0 second offset and the same direction, so the whole
		// roster is scheduled at once; an empty prefab list yields an empty wave.
		for (int i = 0; i < all_enemies.Count; i++) {
			EnemyWaveParticipent enemy_wave_participent = new EnemyWaveParticipent() { EnemyReference = all_enemies[i].ReferenceName, SpawnTimeOffset = enemy_wave_spawn_start_offset, TravelDirection = random_direction, HeightOffset = 0.0f, EliteTrait = EliteTraitType.None };
			enemy_wave_participents.Add(enemy_wave_participent);
		}
		return enemy_wave_participents;
	}
}
