using System.Collections.Generic;
public class OneForAllPack : EnemyPack
{
	private const int LANES_TO_SPAWN_IN = 4;

	public override TalentRarity Rarity => TalentRarity.Legendary;

	public override string RepresentativeTalentIcon => "MysteryTalent";

	protected override bool RequiresAdditionalPacks => true;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> list = new List<EnemyWaveParticipent>();
		List<EnemyUnit> allCurrentAndUnlockableEnemyPrefabs = Manager.Get<LevelManager>().AllCurrentAndUnlockableEnemyPrefabs;
		float num = 1f;
		List<Direction> list2 = new List<Direction>();
		for (int i = 0; i < 4; i++)
		{
			Direction randomDirection = InputManager.GetRandomDirection(list2);
			for (int j = 0; j < allCurrentAndUnlockableEnemyPrefabs.Count; j++)
			{
				EnemyWaveParticipent item = new EnemyWaveParticipent
				{
					EnemyReference = allCurrentAndUnlockableEnemyPrefabs[j].ReferenceName,
					SpawnTimeOffset = num,
					TravelDirection = randomDirection,
					HeightOffset = 0f,
					EliteTrait = EliteTraitType.None,
					BonusHealthRatio = -0.5f
				};
				list.Add(item);
			}
			list2.Add(randomDirection);
		}
		return list;
	}
}
