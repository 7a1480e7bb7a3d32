/*
 * Legendary combo pack that spawns three packs drawn from
 * WavesModeManager.GetMenaceBossPackTypes(). GetForcedDirections pins them to the South, East and
 * West lanes, leaving North out.
 */
using System;
using System.Collections.Generic;
public class BossRushPack : ComboEnemyPack
{
	public override TalentRarity Rarity => TalentRarity.Legendary;

	public override string RepresentativeTalentIcon => "EyesOnThePrize";

	protected override int EnemyPacksToSpawn => 3;

	protected override List<Direction> GetForcedDirections()
	{
		return new List<Direction>
		{
			Direction.South,
			Direction.East,
			Direction.West
		};
	}

	public override List<Type> GenerateEnemyPackPool()
	{
		return WavesModeManager.GetMenaceBossPackTypes();
	}
}
