/*
 * Runs several child enemy packs as one pack. A subclass supplies a pool of pack types;
 * GenerateWaveParticipents draws from it, creates each child, assigns forced directions by index
 * and has the child build its own wave. Child events feed back here: every spawned unit takes the
 * combo's experience and combo values, and the combo reports spawns complete only after all
 * children have.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class ComboEnemyPack : EnemyPack
{
	/// <summary>
	/// Rebuilt on every GenerateWaveParticipents call; it is read by CanBeCompleted and
	/// GetAllSpawnsComplete.
	/// </summary>
	protected List<EnemyPack> comboEnemyPacks = new List<EnemyPack> ();

	public abstract List<Type> GenerateEnemyPackPool ();

	protected virtual int EnemyPacksToSpawn => 1;

	protected virtual List<Direction> GetForcedDirections ()
	{
		return new List<Direction> ();
	}

	public override bool CanBeCompleted
	{
		get
		{
			bool can_be_completed = true;

			for (int i = 0; i < comboEnemyPacks.Count; i++)
			{
				if (!comboEnemyPacks[i].CanBeCompleted)
				{
					can_be_completed = false;
				}
			}

			return can_be_completed;
		}
	}

	protected virtual List<Type> GenerateChosenPacks ()
	{
		return ChoosePacksFromPool (GenerateEnemyPackPool ());
	}

	/// <summary>
	/// Draws without replacement from a copy of the pool and refills the copy when it empties.
	/// Example: pool {A,B,C} with four draws gives A, B and C once each, then one repeat. An empty
	/// pool makes the first draw throw.
	/// </summary>
	protected List<Type> ChoosePacksFromPool (List<Type> enemy_pack_combo_pool)
	{
		List<Type> fresh_enemy_pack_combo_pool = enemy_pack_combo_pool.ToList ();
		List<Type> chosen_packs_list = new List<Type> ();

		for (int i = 0; i < EnemyPacksToSpawn; i++)
		{
			if (fresh_enemy_pack_combo_pool.Count <= 0)
			{
				fresh_enemy_pack_combo_pool = enemy_pack_combo_pool.ToList ();
			}

			Type chosen_pack_type = fresh_enemy_pack_combo_pool[UnityEngine.Random.Range (0, fresh_enemy_pack_combo_pool.Count)];
			fresh_enemy_pack_combo_pool.Remove (chosen_pack_type);
			chosen_packs_list.Add (chosen_pack_type);
		}

		return chosen_packs_list;
	}

	public override List<EnemyWaveParticipent> GenerateWaveParticipents ()
	{
		comboEnemyPacks.Clear ();

		List<Direction> forced_directions = GetForcedDirections ();

		List<Type> chosen_packs = GenerateChosenPacks ();

		for (int i = 0; i < chosen_packs.Count; i++)
		{
			EnemyPack enemy_pack = (EnemyPack) Activator.CreateInstance (chosen_packs[i]);

			if (i < forced_directions.Count)
			{
				enemy_pack.ForcedDirection = forced_directions[i];
			}

			enemy_pack.CreateWave ();
			enemy_pack.OnEnemySpawnComplete.AddListener (OnComboWaveEnemySpawnComplete);
			enemy_pack.OnSpawnsComplete.AddListener (CompleteSpawnsIfNecessary);
			mostRecentParticipentCount += enemy_pack.mostRecentParticipentCount;

			comboEnemyPacks.Add (enemy_pack);
		}

		// Returns an empty list because each child has already created its own wave.
		return new List<EnemyWaveParticipent> ();
	}

	bool GetAllSpawnsComplete ()
	{
		for (int i = 0; i < comboEnemyPacks.Count; i++)
		{
			if (!comboEnemyPacks[i].AllSpawnsComplete)
			{
				return false;
			}
		}

		return true;
	}

	void CompleteSpawnsIfNecessary ()
	{
		if (!GetAllSpawnsComplete ())
		{
			return;
		}

		OnSpawnsComplete.Invoke ();
	}

	/// <summary>
	/// Overrides each child's per-unit rewards with this combo's values.
	/// </summary>
	void OnComboWaveEnemySpawnComplete (EnemyUnit enemy_unit)
	{
		enemy_unit.ExperienceValueOverride = experiencePerParticipent;
		enemy_unit.ComboValueOverride = comboPointsPerParticipent;
	}
}
