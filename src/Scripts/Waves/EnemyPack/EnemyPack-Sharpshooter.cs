/*
 * Schedules EnemiesToSpawn Monches, four by default, spaced 0.75 seconds apart (0, 0.75, 1.5 and
 * 2.25 seconds). Each lane is drawn with the previous lane handed to GetRandomDirection. The count
 * and the elite trait are virtual, so a subclass can reuse this layout. The pack only appears when
 * additional packs are allowed.
 */
using System.Collections.Generic;

public class SharpshooterPack : EnemyPack
{
	private const float TIME_BETWEEN_SPAWNS = 0.75f;

	public override string Description
	{
		// The description reads the virtual count, so a subclass that changes the count also
		// changes the number shown.
		get { return string.Format(base.Description, EnemiesToSpawn); }
	}

	public override TalentRarity Rarity
	{
		get { return TalentRarity.Common; }
	}

	protected override bool RequiresAdditionalPacks
	{
		get { return true; }
	}

	public override string RepresentativeTalentIcon
	{
		get { return "RangeUp"; }
	}

	protected virtual int EnemiesToSpawn
	{
		get { return 4; }
	}

	protected virtual EliteTraitType EliteTraitType
	{
		get { return EliteTraitType.None; }
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

		// The first draw receives a list that contains only Direction.None.
		Direction last_direction = Direction.None;
		for (int i = 0; i < EnemiesToSpawn; i++)
		{
			Direction travel_direction = InputManager.GetRandomDirection(new List<Direction> { last_direction });
			participents.Add(new EnemyWaveParticipent { EnemyReference = "Monch", SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i, TravelDirection = travel_direction, HeightOffset = 0f, EliteTrait = EliteTraitType });

			last_direction = travel_direction;
		}

		return participents;
	}
}
