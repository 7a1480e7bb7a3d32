/*
 * Sends four Speedy elite Queens, one each from East, West, North and South at 0.5 second steps,
 * and on spawn gives each the Hex ability tag and a leap toward the opposite side.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class QueenOfSpeedPack : EnemyPack {

	private const float TIME_BETWEEN_SPAWNS = 0.5f;

	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	public override string RepresentativeEnemyReference { get { return "Queen"; } }

	public override List<EnemyWaveParticipent> GenerateWaveParticipents() {
		List<EnemyWaveParticipent> enemy_wave_participents = new List <EnemyWaveParticipent> ();
		List<Direction> all_directions = new List<Direction> () { Direction.East, Direction.West, Direction.North, Direction.South };
		for (int i = 0; i < all_directions.Count; i++) {
			enemy_wave_participents.Add(new EnemyWaveParticipent () { EnemyReference = "Queen", SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i, TravelDirection = all_directions[i], HeightOffset = 0f, EliteTrait = EliteTraitType.Speedy });
		}
		return enemy_wave_participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy) {
		base.OnEnemySpawned(enemy);
		// Collision is off and particle status on for the length of the jump; the completion
		// callback restores both and updates the default position.
		enemy.IgnoreCollision = true;
		enemy.SetParticleStatus(is_particle: true);
		enemy.AbilityTags.Add ("Hex");
		// Equal bounds make both Random.Range calls constant: the jump is 3.5 units long and lasts
		// 1.5 seconds, while the spin is 720 degrees over 1 second.
		float jump_distance_min = 3.5f;
		float jump_distance_max = 3.5f;
		Vector3 jump_target_position = (InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * UnityEngine.Random.Range(jump_distance_min, jump_distance_max));
		float jump_duration = UnityEngine.Random.Range(1.5f, 1.5f);
		Tween tween = enemy.transform.DOJump(jump_target_position, 1f, 1, jump_duration);
		enemy.transform.DORotate(new Vector3 (0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
		tween.onComplete += delegate {
			enemy.UpdateDefaultPosition();
			enemy.IgnoreCollision = false;
			enemy.SetParticleStatus(is_particle: false);
		};
	}
}
