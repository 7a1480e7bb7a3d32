/*
 * Legendary combo pack with a pack count of 3 and RequiresAdditionalPacks set. Its fixed pool has
 * nine pack types, including RevengePack and Triplets3Pack, and the description shows the count.
 */
using System;
using System.Collections.Generic;
public class SeeingTriplePack : ComboEnemyPack
{
	public override string Description => string.Format(base.Description, EnemyPacksToSpawn);

	public override TalentRarity Rarity => TalentRarity.Legendary;

	public override string RepresentativeTalentIcon => "ThirdHit";

	protected override int EnemyPacksToSpawn => 3;

	protected override bool RequiresAdditionalPacks => true;

	public override List<Type> GenerateEnemyPackPool()
	{
		return new List<Type>
		{
			typeof(LivingForestPack),
			typeof(QueenOfSpeedPack),
			typeof(RevengePack),
			typeof(LunchPack),
			typeof(Graveyard2Pack),
			typeof(RainbonesPack),
			typeof(PhantomPack),
			typeof(DigForTreasure2Pack),
			typeof(Triplets3Pack)
		};
	}
}
