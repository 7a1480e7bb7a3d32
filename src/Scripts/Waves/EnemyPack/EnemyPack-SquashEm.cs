/*
 * Sends eight Speedy Crawleys 0.5 seconds apart, so the last spawns at 3.5 seconds. Each lane is
 * drawn with the previous lane handed to GetRandomDirection. Every enemy this pack spawns receives
 * a ShrinkStatusEffect and a 0.75 scale multiplier, with no type check.
 */
using System.Collections.Generic;

public class SquashEmPack : EnemyPack
{
	private const int CRAWLEYS_TO_SPAWN = 8;
	private const float TIME_BETWEEN_SPAWNS = 0.5f;

	public override string Description
	{
		get { return string.Format(base.Description, CRAWLEYS_TO_SPAWN); }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	public override string RepresentativeEnemyReference
	{
		get { return "Crawley"; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		Direction last_direction = Direction.None;
		for (int i = 0; i < CRAWLEYS_TO_SPAWN; i++)
		{
			Direction travel_direction = InputManager.GetRandomDirection(new List<Direction> { last_direction });
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Crawley", SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType.Speedy });

			last_direction = travel_direction;
		}

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);

		// Shrink is applied first and the scale multiplier second.
		enemy.TryAddStatusEffect(new ShrinkStatusEffect());
		enemy.SetScaleMultiplier(0.75f);
	}
}
