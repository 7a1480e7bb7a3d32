/*
 * Makes a single Dr. Bones, entering on the West lane, into a recoloured boss with 600 health,
 * scale 2 and collision damage 40, then moves it in a loop. Each cycle waits on a 4-second timed
 * event and drops three bone piles. The boss then jumps for 2.5 seconds onto the axis across its
 * current travel. The jump's completion callback schedules the next wait.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class ThreatDrBonesPack : EnemyPack
{
	private const float TIME_BETWEEN_MOVEMENTS = 4f;

	public override TalentRarity Rarity => TalentRarity.Legendary;

	public override string RepresentativeEnemyReference => "Dr. Bones";

	public string BossEnemyReference => "Dr. Bones";

	public int BossEnemyHealthOverride => 600;

	public float BossEnemyMovementSpeedOverride => 0.25f;

	protected bool ScaleSpeedOnHealthRatio => true;

	public float BossEnemyScaleOverride => 2f;

	public float BossMaximumWeight => 2f;

	public float BossEnemyAdditionalHeightOffset => 1f;

	public Color BossOverrideColor => new Color(0.74f, 0.41f, 1f);

	protected override bool RequiresAdditionalPacks => true;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> list = new List<EnemyWaveParticipent>();
		list.Add(new EnemyWaveParticipent
		{
			EnemyReference = BossEnemyReference,
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.West,
			HeightOffset = 0f,
			EliteTrait = EliteTraitType.None
		});
		return list;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		enemy.MaxHealthPointsOverride = BossEnemyHealthOverride;
		enemy.SoftMovementSpeedOverride = BossEnemyMovementSpeedOverride;
		enemy.ScaleOverride = BossEnemyScaleOverride;
		enemy.WeightOverride = BossMaximumWeight;
		enemy.AdditionalHeightOffset = BossEnemyAdditionalHeightOffset;
		enemy.IsBoss = true;
		enemy.ApplyRecolour(BossOverrideColor);
		enemy.CollisionDamageOverride = 40;
		enemy.RefreshStats();
		// ExecuteMovement casts straight to DrBones, so the boss must be a DrBones by then.
		DrBones drBones = enemy as DrBones;
		if (!(drBones is null))
		{
			drBones.BonePilesToCreate = 10;
		}
		levelManager.OnBossAdded.Invoke(enemy);
		AddMovementTimedEvent(enemy);
	}

	private void AddMovementTimedEvent(EnemyUnit enemy)
	{
		TimedEvent timedEvent = gameEventsManager.AddTimedEvent(4f);
		timedEvent.AssociatedObjects.Add(enemy);
		timedEvent.OnTimedEventEnded.AddListener(ExecuteMovement);
	}

	private void ExecuteMovement(TimedEvent timed_event)
	{
		if (!(timed_event.AssociatedObjects[0] == null))
		{
			DrBones dr_bones_boss = (DrBones)timed_event.AssociatedObjects[0];
			dr_bones_boss.CreateBonePiles(3);
			Direction random_direction = Direction.None;
			// North or South travel switches to East or West, and any other travel to North or
			// South. Each choice has probability 0.5, and Random.value below 0.5 picks East or
			// South.
			random_direction = ((dr_bones_boss.CurrentTravelDirection == Direction.North || dr_bones_boss.CurrentTravelDirection == Direction.South) ? ((!(Random.value < 0.5f)) ? Direction.West : Direction.East) : ((!(Random.value < 0.5f)) ? Direction.North : Direction.South));
			Spawnpoint facing_spawnpoint = System.Linq.Enumerable.FirstOrDefault(levelManager.Spawnpoints, (Spawnpoint s) => s.FaceDirection == random_direction);
			dr_bones_boss.IgnoreCollision = true;
			dr_bones_boss.SetParticleStatus(is_particle: true);
			// Jump length is the distance to the player clamped to 0..5.5, so a boss 8 units away
			// jumps 5.5.
			float d = Mathf.Clamp(dr_bones_boss.DistanceFromPlayer, 0f, 5.5f);
			Vector2 height_offset = Vector3.zero;
			// Only East or West moves raise the target by AdditionalHeightOffset, here 1 unit.
			if (random_direction == Direction.East || random_direction == Direction.West)
			{
				height_offset = Vector2.up * dr_bones_boss.AdditionalHeightOffset;
			}
			// The target lies along the opposite direction's vector. For example, with East chosen
			// it is the West vector times d plus (0, 1).
			Vector3 endValue = InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * d + height_offset;
			dr_bones_boss.transform.DOJump(endValue, 1f, 1, 2.5f).onComplete += delegate
			{
				// The lift is removed before UpdateDefaultPosition, so the stored default leaves
				// it out, and is then restored.
				dr_bones_boss.transform.position -= (Vector3)height_offset;
				dr_bones_boss.UpdateDefaultPosition();
				dr_bones_boss.transform.position += (Vector3)height_offset;
				dr_bones_boss.SetFacingDirection(random_direction);
				dr_bones_boss.UpdateBobDirection();
				// Collision and normal visuals return only after landing. The next 4-second wait
				// starts then, so a cycle takes about 6.5 seconds.
				dr_bones_boss.IgnoreCollision = false;
				dr_bones_boss.SetParticleStatus(is_particle: false);
				AddMovementTimedEvent(dr_bones_boss);
			};
		}
	}
}
