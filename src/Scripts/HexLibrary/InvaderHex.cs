/*
 * Adds two Crawleys every time any pack spawns, through a listener registered on activation. Each
 * Crawley drops from 10 units above its landing point over 1.5 s under a movement override. A Web
 * line anchored at the drop start tracks it until it lands.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class InvaderHex : Hex
{
	private const string WEB_PREFAB_REFERENCE = "Web";

	private const int LIL_BLOBS_TO_ADD = 2;

	private const string ENEMY_PREFAB = "Crawley";

	/// <summary>
	/// Kept across calls, so the first Crawley of a pack excludes the last direction used in the
	/// previous pack.
	/// </summary>
	private Direction previousDirection = Direction.None;

	public override string Description => string.Format(base.Description, 2);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "WellConnected";

	public GameObject WebPrefab => resourcesManager.GetAbilityPrefab("Web");

	public override void Activate()
	{
		base.Activate();
		waveModeManager.OnPackSpawned.AddListener(OnPackSpawned);
	}

	private void OnPackSpawned(int index)
	{
		EnemyUnit enemyPrefab = tg.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == "Crawley");
		for (int i = 0; i < 2; i++)
		{
			Direction randomDirection = InputManager.GetRandomDirection(new System.Collections.Generic.List<Direction>
			{
				previousDirection
			});
			EnemyUnit enemy = waveModeManager.CreateEnemyUnitInDirection(enemyPrefab, randomDirection, EliteTraitType.None);
			float minDistance = 3f;
			float maxDistance = 6f;
			// The landing point is the player's floored position plus the opposite of the travel
			// direction times 3 to 6. For example, a roll of 4 puts it 4 units from the player,
			// and the drop starts 10 units above that.
			Vector3 start = InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * UnityEngine.Random.Range(minDistance, maxDistance);
			Vector3 initialOffset = Vector3.up * 10f;
			Vector3 end = runManager.PlayerFlooredPosition + start;
			Vector3 startingPosition = end + initialOffset;
			enemy.transform.position = startingPosition;
			Tween mTween = enemy.transform.DOMove(end, 1.5f);
			enemy.IgnoreCollision = true;
			enemy.SetParticleStatus(is_particle: true);
			enemy.SetMovementOverride(mTween);
			enemy.AbilityTags.Add("Hex");
			GameObject obj = UnityEngine.Object.Instantiate(WebPrefab);
			LineRendererUtility component = obj.GetComponent<LineRendererUtility>();
			component.TargetEnemy = enemy;
			component.AnchorPosition = startingPosition;
			// On arrival, collision and particle status are restored and the web object is
			// destroyed.
			mTween.onComplete += delegate
			{
				enemy.IgnoreCollision = false;
				enemy.SetParticleStatus(is_particle: false);
				UnityEngine.Object.Destroy(component.gameObject);
			};
			previousDirection = randomDirection;
		}
	}
}
