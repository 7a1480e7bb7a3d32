/*
 * Sends one Googly along every direction returned by GetAllDirections at 0 seconds, then one Lorge
 * along each of the same directions at 0.25 seconds. The pack therefore has twice as many
 * participants as there are directions. Each Googly receives a DecayStatusEffect and a bonus
 * health ratio of 2 when it spawns.
 */
using System.Collections.Generic;

public class ToxicRelationshipPack : EnemyPack
{
	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "Envenom"; }
	}

	protected override bool RequiresAdditionalPacks
	{
		get { return true; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		List<Direction> directions = InputManager.GetAllDirections();

		for (int i = 0; i < directions.Count; i++)
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Googly", SpawnTimeOffset = 0, TravelDirection = directions[i], HeightOffset = 0f, EliteTrait = EliteTraitType.None });
		for (int i = 0; i < directions.Count; i++)
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Lorge", SpawnTimeOffset = 0.25f, TravelDirection = directions[i], HeightOffset = 0f, EliteTrait = EliteTraitType.None });

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		// Lorges pass through unchanged apart from the base spawn behaviour.
		if (enemy is Googly)
		{
			enemy.TryAddStatusEffect(new DecayStatusEffect());
			enemy.SetBonusHealthRatio(2f);
		}
	}
}
