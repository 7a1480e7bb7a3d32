/*
 * Builds a wave that sends every current and unlockable enemy type down each of four lanes at
 * once, with each copy at a negative bonus health ratio. Lanes are picked one at a time, and the
 * directions already chosen are passed to each new random pick.
 */
using System.Collections.Generic;
public class OneForAllPack : EnemyPack
{
	private const int LANES_TO_SPAWN_IN = 4;

	public override TalentRarity Rarity => TalentRarity.Legendary;

	public override string RepresentativeTalentIcon => "MysteryTalent";

	protected override bool RequiresAdditionalPacks => true;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
		List<EnemyUnit> allCurrentAndUnlockableEnemyPrefabs = Manager.Get<LevelManager>().AllCurrentAndUnlockableEnemyPrefabs;
		float spawnTimeOffset = 1f;
		List<Direction> usedDirections = new List<Direction>();
		for (int i = 0; i < 4; i++)
		{
			Direction randomDirection = InputManager.GetRandomDirection(usedDirections);
			// Adds one participant per prefab per lane. For example, 12 prefabs give 48 entries,
			// all at offset 1 s with BonusHealthRatio -0.5. An empty prefab list gives an empty
			// wave.
			for (int j = 0; j < allCurrentAndUnlockableEnemyPrefabs.Count; j++)
			{
				EnemyWaveParticipent participent = new EnemyWaveParticipent
				{
					EnemyReference = allCurrentAndUnlockableEnemyPrefabs[j].ReferenceName,
					SpawnTimeOffset = spawnTimeOffset,
					TravelDirection = randomDirection,
					HeightOffset = 0f,
					EliteTrait = EliteTraitType.None,
					BonusHealthRatio = -0.5f
				};
				participents.Add(participent);
			}
			usedDirections.Add(randomDirection);
		}
		return participents;
	}
}
