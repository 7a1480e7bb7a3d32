/*
 * Epic combo pack with a pack count of 2 and a fixed pool of ten pack types. The description's
 * placeholder is filled with that count.
 */
using System;
using System.Collections.Generic;
public class SeeingDouble2Pack : ComboEnemyPack
{
	public override string Description => string.Format(base.Description, EnemyPacksToSpawn);

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string RepresentativeTalentIcon => "TimeDistortion";

	protected override int EnemyPacksToSpawn => 2;

	/// <summary>
	/// The pool list is rebuilt on every call.
	/// </summary>
	public override List<Type> GenerateEnemyPackPool()
	{
		return new List<Type>
		{
			typeof(IckyPack),
			typeof(DPSRacePack),
			typeof(DanglePack),
			typeof(MolinPack),
			typeof(RepligooPack),
			typeof(WoodYouStopPack),
			typeof(MushroomMenPack),
			typeof(Triplets2Pack),
			typeof(MonkchPack),
			typeof(AdventurersPack)
		};
	}
}
