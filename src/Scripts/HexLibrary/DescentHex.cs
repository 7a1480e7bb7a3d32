/*
 * Spawns two extra Lorges when the first pack spawns, through a listener added on activation. Each
 * Lorge is created in a direction that excludes the previous pick, tagged Hex, and thrown in a
 * spinning jump, with collision restored only after it lands.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class DescentHex : Hex
{
	private const int LORGES_TO_SPAWN = 2;

	private const string LORGE_REFERENCE = "Lorge";

	public override string Description => string.Format(base.Description, 2);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "Ruin";

	public override void Activate()
	{
		base.Activate();
		waveModeManager.OnPackSpawned.AddListener(OnPackSpawned);
	}

	private void OnPackSpawned(int index)
	{
		// Only pack index 0 triggers this; later packs spawn nothing here.
		if (index != 0)
		{
			return;
		}
		EnemyUnit enemyPrefab = tg.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == "Lorge");
		Direction lastDirection = Direction.None;
		for (int i = 0; i < 2; i++)
		{
			Direction randomDirection = InputManager.GetRandomDirection(new System.Collections.Generic.List<Direction>
			{
				lastDirection
			});
			EnemyUnit lorge = waveModeManager.CreateEnemyUnitInDirection(enemyPrefab, randomDirection, EliteTraitType.None);
			lorge.IgnoreCollision = true;
			lorge.SetParticleStatus(true);
			lorge.AbilityTags.Add("Hex");
			// Equal bounds fix the throw distance at 3.5 and, below, the jump time at 1.5 s.
			float minDistance = 3.5f;
			float maxDistance = 3.5f;
			// The target is the opposite of the Lorge's travel direction scaled by 3.5, measured
			// from the world origin. Landings for East and West are raised by 0.5.
			Vector3 end = InputManager.DirectionVectors[InputManager.GetOppositeDirection(lorge.CurrentTravelDirection)] * UnityEngine.Random.Range(minDistance, maxDistance);
			if (randomDirection == Direction.East || randomDirection == Direction.West)
			{
				end += Vector3.up * 0.5f;
			}
			float time = UnityEngine.Random.Range(1.5f, 1.5f);
			Tween t = lorge.transform.DOJump(end, 1f, 1, time);
			lorge.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
			// Landing updates the default position and restores collision and particle status.
			t.onComplete = (TweenCallback)Delegate.Combine(t.onComplete, (TweenCallback)delegate
			{
				lorge.UpdateDefaultPosition();
				lorge.IgnoreCollision = false;
				lorge.SetParticleStatus(false);
			});
			lastDirection = randomDirection;
		}
	}
}
