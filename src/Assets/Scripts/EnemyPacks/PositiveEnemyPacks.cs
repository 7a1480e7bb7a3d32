/*
 * Defines three Rare enemy packs. Each one builds its wave as a list of EnemyWaveParticipent
 * entries and then adjusts units in OnEnemySpawned. Adventurers sends four staggered Googlys west,
 * each with its own height and elite trait. Afterlife places gravestones on distinct lanes that
 * spawn Flies. Applebeard sends one weakened Tronk east or west.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class AdventurersPack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string RepresentativeTalentIcon => "SpiritOfAdventure";

    /// <summary>
    /// These three lists are read by loop index, so each needs at least TATTYS_TO_SPAWN entries.
    /// Entry i sets the delay, height and trait of the i-th Googly.
    /// </summary>
    List<float> heightOffsets = new List<float> { 0.2f, -0.2f, 0.6f, 1f };
    List<float> spawnDelays = new List<float> { 0, 1, 2, 3 };
    List<EliteTraitType> eliteTraits = new List<EliteTraitType> { EliteTraitType.Metallic, EliteTraitType.Blessed, EliteTraitType.Speedy, EliteTraitType.Restorative };

    const int TATTYS_TO_SPAWN = 4;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents ()
    {
        List<EnemyWaveParticipent> generated_wave = new List<EnemyWaveParticipent> ();

        for (int i = 0; i < TATTYS_TO_SPAWN; i++)
        {
            generated_wave.Add (new EnemyWaveParticipent
            {
                EnemyReference = "Googly",
                SpawnTimeOffset = spawnDelays[i],
                TravelDirection = Direction.West,
                HeightOffset = heightOffsets[i],
                EliteTrait = eliteTraits[i],
                BonusHealthRatio = 1f,
                ScaleMultiplier = 1.1f
            });
        }

        return generated_wave;
    }

    protected override void OnEnemySpawned (EnemyUnit enemy)
    {
        base.OnEnemySpawned (enemy);
        // The soft override makes them 15% faster than their base speed.
        enemy.SoftMovementSpeedOverride = enemy.BaseMovementSpeed * 1.15f;
    }
}

public class AfterlifePack : EnemyPack
{
	/// <summary>
	/// The base description is filled with the gravestone count as {0} and the enemy's plural name
	/// as {1}.
	/// </summary>
	public override string Description => string.Format (base.Description,
		gravestonesToAdd,
		pluralNameForEnemies
	);

    public override string RepresentativeTalentIcon => "LaidToRest";

    public override TalentRarity Rarity => TalentRarity.Rare;

	protected virtual int gravestonesToAdd => 2;

	protected virtual string enemyForGravestonesToSpawn => "Fly";

	/// <summary>
	/// This looks up the prefab whose ReferenceName matches enemyForGravestonesToSpawn and uses its
	/// PluralName.
	/// </summary>
	protected virtual string pluralNameForEnemies => resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault (e => e.ReferenceName == enemyForGravestonesToSpawn).PluralName;

	protected virtual float BonusHealthRatio => 0;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents ()
	{
		List<EnemyWaveParticipent> generated_wave = new List<EnemyWaveParticipent> ();

		List<Direction> directions_chosen = new List<Direction> ();

		for (int i = 0; i < gravestonesToAdd; i++)
		{
			// Directions already chosen are passed as forbidden, so the gravestones are meant to
			// get different lanes.
			Direction travel_direction = InputManager.GetRandomDirection (directions_chosen);

			generated_wave.Add (new EnemyWaveParticipent
				{
					EnemyReference = "Gravestone",
					SpawnTimeOffset = 0f,
					TravelDirection = travel_direction,
					HeightOffset = 0f,
					BonusHealthRatio = BonusHealthRatio,
					EliteTrait = EliteTraitType.None
				}
			);

			directions_chosen.Add (travel_direction);

		}

		return generated_wave;
	}

	protected override void OnEnemySpawned (EnemyUnit enemy)
	{
		base.OnEnemySpawned (enemy);

		// The cast assumes that the Gravestone reference spawns a DarkGravestone.
		DarkGravestone gravestone = (DarkGravestone) enemy;
		gravestone.EnemyToSpawn = enemyForGravestonesToSpawn;
		float player_range = runManager.CharacterSheet.Range;
		// The distance range follows player range, with 3.5 to 5.5 as bounds. Range 2 gives min 2
		// and max 2. Range 4 gives 3.5 to 4. Range 8 gives 3.5 to 5.5.
		float min_side_distance = Mathf.Clamp(3.5f, 0, player_range);
		float max_side_distance = Mathf.Clamp(player_range, min_side_distance, 5.5f);
		// The gravestone is placed opposite its travel direction, at a random distance inside that
		// range.
		gravestone.transform.position = (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * UnityEngine.Random.Range (min_side_distance, max_side_distance));
		Vector3 initial_age = gravestone.transform.localScale;

		gravestone.transform.localScale = Vector3.zero;
		gravestone.SetScaleMultiplier (1f, 0.5f);
	}
}

public class ApplebeardPack : EnemyPack
{
	public override string RepresentativeTalentIcon => Trait.TrickShot.ToString ();

	public override TalentRarity Rarity => TalentRarity.Rare;

	const float TIME_BETWEEN_APPLES = 4;

	public override List<EnemyWaveParticipent> GenerateWaveParticipents ()
	{
		List<EnemyWaveParticipent> generated_wave = new List<EnemyWaveParticipent> ();

		// The single Tronk has an even chance of entering East or West.
		Direction direction = UnityEngine.Random.value < .5f ? Direction.East : Direction.West;

		generated_wave.Add (new EnemyWaveParticipent
				{
					EnemyReference = "Tronk",
					SpawnTimeOffset = 0,
					TravelDirection = direction,
					HeightOffset = 0f,
					EliteTrait = EliteTraitType.None
				});

		return generated_wave;
	}

	protected override void OnEnemySpawned (EnemyUnit enemy)
	{
		base.OnEnemySpawned (enemy);
		enemy.TimeBetweenApples = TIME_BETWEEN_APPLES;
		// TIME_BETWEEN_APPLES sets a 4 s gap between apples, and the bonus health ratio of -0.25
		// is passed with true.
		enemy.SetBonusHealthRatio (-.25f, true);
	}
}
