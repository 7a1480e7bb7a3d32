using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class representing all player save data related to a specific character class
/// </summary>
[Serializable]
public class ClassData
{
    /// <summary>
    /// A placeholder constant used as the MostRecentlySelectedSkin field before a proper skin is selected
    /// </summary>
    public const string DEFAULT_CHARACTER_SKIN_REFERENCE = "DefaultCharacterSkin";
	
	/// <summary>
	/// Sizes TraitBlockIndices to one slot per CoreTalentUnlockLevels entry, so trait indices
	/// passed to SetClassTrait must stay below that count. Every slot starts at 0.
	/// </summary>
	public ClassData(string class_reference)
	{
		ClassReference = class_reference;
		TraitBlockIndices = new int[PlayerClass.CoreTalentUnlockLevels.Count];
	}
	
	/// <summary>
	/// Leaves ClassReference and TraitBlockIndices unassigned. The field initializers below still
	/// run.
	/// </summary>
	public ClassData() {}
	
	/// <summary>
	/// The reference of the player class this data belongs to
	/// </summary>
	public string ClassReference;
	
	/// <summary>
	/// The constant prefix for references to this class's experience
	/// </summary>
    private const string CLASS_EXPERIENCE_REFERENCE = "ClassExperience_";
	
	/// <summary>
	/// The constant prefix for references to the trait of a given index
	/// </summary>
	private const string CLASS_TRAIT_REFERENCE = "ClassTrait_";
	
	/// <summary>
	/// The player's class level for this class, where passing each entry of PlayerClass.LevelExperienceBoundaries increases it by one
	/// <para>Starts at 1</para>
	/// </summary>
	public int Level
	{
	    // LevelExperienceBoundaries holds the experience needed for each level, not running
	    // totals. With boundaries [100, 200], 250 experience gives level 2 and 300 gives level 3,
	    // because reaching a boundary exactly counts as passing it.
	    get
		{
			int return_value = 1;
			int experience = Experience;
			
			for(int i = 0; i < PlayerClass.LevelExperienceBoundaries.Count; i++)
			{
				experience -= PlayerClass.LevelExperienceBoundaries[i];
				
				if(experience < 0)
				{
					break;
				}
				
				return_value++;
			}
			
			return return_value;
		}
	}
	
	/// <summary>
	/// The amount of Experience gained for this class since the last class level up
	/// <para>Returns 0 if max level has been reached</para>
	/// </summary>
	public int ExperienceIntoLevel
	{
		// Uses the same walk as Level. With boundaries [100, 200], 250 experience is 150 into
		// level 2. Once every boundary is passed, the loop ends and 0 is returned.
		get
		{
			int return_value = Experience;
			
			for(int i = 0; i < PlayerClass.LevelExperienceBoundaries.Count; i++)
			{
				if(return_value < PlayerClass.LevelExperienceBoundaries[i])
				{
					return return_value;
				}
				
				return_value -= PlayerClass.LevelExperienceBoundaries[i];
			}
			
			return 0;
		}
	}

	/// <summary>
	/// The amount of Experience required for this class level
	/// </summary>
	public int ExperienceForCurrentLevel
    {
		get
		{
			// Level-1 picks the boundary for the current level. That entry only exists below
			// MaxLevel.
			return PlayerClass.LevelExperienceBoundaries[Level-1];
        }
    }

	/// <summary>
	/// The level required in this class to reach max level for this class
	/// </summary>
	public static int MaxLevel
	{
		get
		{
			// Levels start at 1 and each boundary adds one, so two boundaries give a max level of
			// 3.
			return PlayerClass.LevelExperienceBoundaries.Count + 1;
		}
	}

	/// <summary>
    /// A ratio representing how far into the current level the player class for this class data is
    /// <para>Will return 1f if max level has been reached</para>
    /// </summary>
    public float ExperienceIntoLevelRatio
    {
        get
        {
            // Checked before dividing, because ExperienceForCurrentLevel has no boundary to read
            // at max level.
            if(IsMaxLevel)
            {
                return 1f;
            }

            // With boundaries [100, 200] and 250 experience, this is 150 / 200 = 0.75.
            return (float)ExperienceIntoLevel / (float)ExperienceForCurrentLevel;
        }
    }
	
	/// <summary>
	/// A bool indicating whether the player's class level has reached the max for this class
	/// <para>Attempting to add more experience will do nothing if this bool is true</para>
	/// </summary>
	public bool IsMaxLevel
	{
		get
		{
			// Level can rise by at most one per boundary, so it never exceeds MaxLevel.
			return Level == MaxLevel;
		}
	}
	
	/// <summary>
	/// Gets the reference for the trait of the given index
	/// </summary>
	private string ClassTraitReference(int index)
	{
		// Index 3 gives "ClassTrait_3_".
		return CLASS_TRAIT_REFERENCE + index.ToString() + "_";
	}
	
	/// <summary>
	/// The experience the player has gained with this class overall
	/// </summary>
	public int Experience;
	
	/// <summary>
	/// An array used to store which block the player has chosen for each of their trait blocks
	/// </summary>
	public int[] TraitBlockIndices;
	
	/// <summary>
	/// An array used to store which talent packages the player has chosen for each of the class's pools of unlockable packages available at certain class levels
	/// </summary>
	public string[] TalentPackageIDs = new string[10];
	
	/// <summary>
	/// An array used to store which talents the player has chosen for each of the class's pools of unlockable talents available at certain class levels, if this class has UnlockTalentsInsteadOfPackagesFromClassLevels enabled
	/// </summary>
	public string[] ClassLevelTalentUnlockReferences = new string[10];
	
	/// <summary>
	/// An array used to store the most number of waves the player has made it to with the relic of the given index
	/// </summary>
	public int[] MostWavesSurvivedWithRelic = new int[5];
	
	/// <summary>
	/// An array used to store whether the relic of the given index is enabled
	/// </summary>
	public bool[] RelicsEnabled = new bool[5];
	
	/// <summary>
	/// The furthest day the player has reached with this class
	/// </summary>
	public int FurthestDayReached;
	
	/// <summary>
	/// The most number of waves the player has made with this class
	/// </summary>
	public int MostWavesSurvived;

	/// <summary>
	/// The longest an Endless Nightmare has been played with this class
	/// </summary>
	public int LongestEndlessNightmareSurvived;
	
	/// <summary>
	/// The most number of nights the player has made with this class in Endless Mode
	/// </summary>
	public int MostNightsSurvivedInEndlessMode;
	
	/// <summary>
	/// The most recent package the player has unlocked
	/// </summary>
	public string MostRecentlyUnlockedTalentPackageID = "";
	
	/// <summary>
	/// The most recent skin the player has selected for this class
	/// </summary>
	public string MostRecentlySelectedSkin = ClassData.DEFAULT_CHARACTER_SKIN_REFERENCE;
	
	/// <summary>
	/// The highest mastery beaten using this class
	/// </summary>
	public int HighestMasteryBeaten = -1;
	
	/// <summary>
	/// Whether the player has ever equipped this class's shiny skin
	/// </summary>
	public bool ShinySkinEverEquipped = false;
	
	/// <summary>
	/// Changes which block has been selected for the given trait slot and saves
	/// </summary>
	public void SetClassTrait(int trait_index, int choice_index)
	{
		// The index is not range-checked against TraitBlockIndices. Every change is saved at once.
		TraitBlockIndices[trait_index] = choice_index;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Adds the given experience value to the experience of the player class for this class data and saves, as long as the current level is below the max
	/// </summary>
	public void AddExperience(int experience_to_add)
	{
		// Only the current level is checked, so one large addition may pass several boundaries.
		// Experience beyond max is still stored, while Level stays capped.
		if(IsMaxLevel)
		{
			return;
		}
		
		Experience += experience_to_add;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the experience of the player class for this class data to the given value and saves
	/// </summary>
	public void SetExperience(int experience)
	{
		// Unlike AddExperience, this skips the max-level check and always saves.
		Experience = experience;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the furthest day reached for this class to the given value and saves, if it is greater than the current value
	/// </summary>
	public void SetFurthestDay(int day)
	{
		// Records only rise. An equal or lower day returns without saving.
		if(day <= FurthestDayReached)
		{
			return;
		}
		
		FurthestDayReached = day;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the most waves survived with this class to the given value and saves, if it is greater than the current value
	/// </summary>
	public void SetWavesSurvived(int waves)
	{
		// Relic records are updated before the class-wide check, so they can improve even when
		// MostWavesSurvived does not. Each improved relic saves separately.
		for(int i = 0; i < RelicsEnabled.Length; i++)
		{
			if(RelicsEnabled[i])
			{
				SetWavesSurvivedForRelic(i, waves);
			}
		}
		
		if(waves <= MostWavesSurvived)
		{
			return;
		}
		
		MostWavesSurvived = waves;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the most waves survived with the relic of the given index for this class to the given value and saves, if it is greater than the current value
	/// </summary>
	public void SetWavesSurvivedForRelic(int relic_index, int waves)
	{
		// relic_index must be 0–4 to fit the five-entry array.
		if(waves <= MostWavesSurvivedWithRelic[relic_index])
		{
			return;
		}
		
		MostWavesSurvivedWithRelic[relic_index] = waves;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the highest mastery beaten with this class to the given value and saves, if it is greater than the current value
	/// </summary>
	public void SetMasteryBeaten(int mastery)
	{
		// HighestMasteryBeaten starts at -1, so beating mastery 0 still counts as an improvement.
		if(mastery <= HighestMasteryBeaten)
		{
			return;
		}
		
		HighestMasteryBeaten = mastery;
		
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the longest Endless Nightmare survived with this class to the given value and saves, if it is greater than the current value
	/// </summary>
	public void SetEndlessNightmareSurvived(int endless_nightmare_survived)
	{
		if(endless_nightmare_survived <= LongestEndlessNightmareSurvived)
		{
			return;
		}
		
		LongestEndlessNightmareSurvived = endless_nightmare_survived;
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the most nights survived in Endless Mode with this class to the given value and saves, if it is greater than the current value
	/// </summary>
	public void SetMostEndlessNightsSurvived(int nights_survived)
	{
		if(nights_survived <= MostNightsSurvivedInEndlessMode)
		{
			return;
		}
		
		MostNightsSurvivedInEndlessMode = nights_survived;
		SaveManager.ExportSaveDataAndDeviceSettings();
	}
	
	/// <summary>
	/// Sets the next empty TalentPackageIDs entry to be the ID of the given package
	/// </summary>
	public void SetNextTalentPackageChoice(TalentPackage choice)
	{
		// Slots are filled in order. The first null or empty entry is the next choice.
		int level_index = -1;
		
		for(int i = 0; i < TalentPackageIDs.Length; i++)
		{
			if(string.IsNullOrEmpty(TalentPackageIDs[i]))
			{
				level_index = i;
				break;
			}
		}
		
		// When all ten slots are filled, the error is logged and nothing changes.
		if(level_index == -1)
		{
			Debug.LogError("Trying to set next talent package choice when no package choices remain");
			return;
		}
		
		SetTalentPackageChoice(level_index, choice);
	}
	
	/// <summary>
	/// Sets the entry of the TalentPackageIDs array at the given level index to be the given package ID
	/// </summary>
	public void SetTalentPackageChoice(int level_index, TalentPackage choice)
	{
		// Does not save; persisting is left to the caller. The same package ID also becomes the
		// most recent unlock.
		TalentPackageIDs[level_index] = choice.ID;
		
		MostRecentlyUnlockedTalentPackageID = choice.ID;
	}
	
	/// <summary>
	/// Sets the next empty ClassLevelTalentUnlockReferences entry to be the reference of the given talent type
	/// </summary>
	public void SetNextClassLevelTalentUnlockChoice(Talent choice)
	{
		int level_index = -1;
		
		for(int i = 0; i < ClassLevelTalentUnlockReferences.Length; i++)
		{
			if(string.IsNullOrEmpty(ClassLevelTalentUnlockReferences[i]))
			{
				level_index = i;
				break;
			}
		}
		
		if(level_index == -1)
		{
			Debug.LogError("Trying to set next class level talent unlock choice when no package choices remain");
			return;
		}
		
		// Stores the talent's runtime type, not the instance.
		SetClassLevelUnlockChoice(level_index, choice.GetType());
	}
	
	/// <summary>
	/// Sets the entry of the ClassLevelTalentUnlockReferences array at the given level index to be the reference of the given talent type
	/// </summary>
	public void SetClassLevelUnlockChoice(int level_index, Type choice)
	{
		// Type.Name has no namespace, so two talent types with the same class name would store the
		// same reference.
		ClassLevelTalentUnlockReferences[level_index] = choice.Name;
	}
	
	/// <summary>
	/// If the given bool is true, the TalentPackageChoiceLevels are used to populate empty entries in the ClassLevelTalentUnlockReferences array with random talents from GetAllClassLevelTalentUnlocks
	/// <para>Regardless of the bool, the ClassLevelTalentUnlockReferences array is returned</para>
	/// </summary>
	public string[] GetClassLevelTalentUnlocks(PlayerClass player_class, bool pre_populate_if_necessary)
	{
		if(pre_populate_if_necessary)
		{
			// Fill out any empty slots the player should have unlocked by their current class level
			int current_class_level = Level;
			
			List<int> empty_talent_package_slot_level_indices = new List<int>();
			
			for(int i = 0; i < PlayerClass.TalentPackageChoiceLevels.Count; i++)
			{
				int level = PlayerClass.TalentPackageChoiceLevels[i];
				
				// i indexes both TalentPackageChoiceLevels and this ten-entry array, so that list
				// must not hold more than ten levels.
				if(current_class_level >= level && string.IsNullOrEmpty(ClassLevelTalentUnlockReferences[i]))
				{
					empty_talent_package_slot_level_indices.Add(i);
				}
			}

			if(empty_talent_package_slot_level_indices.Count > 0)
			{
				// Talent types already named in the array are excluded, so backfilling never
				// grants a talent twice.
				List<Type> unlockable_talent_types = player_class.GetAllClassLevelTalentUnlocks().Where(t => !ClassLevelTalentUnlockReferences.Contains(t.Name)).ToList();

				for(int i = 0; i < empty_talent_package_slot_level_indices.Count; i++)
				{
					if(unlockable_talent_types.Count <= 0)
					{
						Debug.Log("Tried to automatically unlock talent for: "+player_class.ReferenceName +" but no locked ones remained");
						break; // May reach here if there are no more available unlocks to add, just fill out what they do have
					}
					
					// The int overload of Random.Range excludes its maximum, so the index stays
					// within the list.
					Type unlocked_type = unlockable_talent_types[UnityEngine.Random.Range(0, unlockable_talent_types.Count)];
					
					SetClassLevelUnlockChoice(empty_talent_package_slot_level_indices[i], unlocked_type);
					
					Debug.LogError(unlocked_type.Name +" was given to "+ player_class.ReferenceName+ " as part of the backup logic for granting class level talents.");
                    
					// Removing the pick keeps later empty slots in this same pass from receiving
					// it again.
					unlockable_talent_types.Remove(unlocked_type);
				}
			}
		}
		
		return ClassLevelTalentUnlockReferences;
	}
	
	/// <summary>
	/// If the given bool is true, the TalentPackageChoiceLevels for this data's player class are used to populate empty entries in the TalentPackageIDs array via GetTalentPackagesOfState
	/// <para>Regardless of the bool, the TalentPackageIDs array is returned</para>
	/// <para>If UnlockTalentsInsteadOfPackagesFromClassLevels is true, just returns the array as-is</para>
	/// </summary>
	public string[] GetTalentPackageIDs(PlayerClass player_class, bool pre_populate_if_necessary)
	{
		// Classes that unlock talents instead of packages never get their package slots backfilled
		// here.
		if(player_class.UnlockTalentsInsteadOfPackagesFromClassLevels)
		{
			return TalentPackageIDs;
		}
		
		if(pre_populate_if_necessary)
		{
			// Fill out any empty slots the player should have unlocked by their current class level
			int current_class_level = Level;
			
			List<int> empty_talent_package_slot_level_indices = new List<int>();
			
			for(int i = 0; i < PlayerClass.TalentPackageChoiceLevels.Count; i++)
			{
				int level = PlayerClass.TalentPackageChoiceLevels[i];
				
				if(current_class_level >= level && string.IsNullOrEmpty(TalentPackageIDs[i]))
				{
					empty_talent_package_slot_level_indices.Add(i);
				}
			}

			if(empty_talent_package_slot_level_indices.Count > 0)
			{
				List<TalentPackage> locked_packages = player_class.GetTalentPackagesOfState(false, false);
				
				for(int i = 0; i < empty_talent_package_slot_level_indices.Count; i++)
				{
					if(locked_packages.Count <= 0)
					{
						Debug.Log("Tried to automatically unlock talent package for: "+player_class.ReferenceName +" but no locked ones remained");
						break; // May reach here if there are no more available unlocks to add, just fill out what they do have
					}
					
					TalentPackage unlocked_package = locked_packages[UnityEngine.Random.Range(0, locked_packages.Count)];
					
					// Also overwrites MostRecentlyUnlockedTalentPackageID, so after a backfill it
					// holds the last package picked. Nothing in this method saves.
					SetTalentPackageChoice(empty_talent_package_slot_level_indices[i], unlocked_package);
					
					Debug.LogError(unlocked_package.ReferenceName +" was given to "+ player_class.ReferenceName+ " as part of the backup logic for granting packages.");
                    
					// Removing the pick keeps later slots in this pass from receiving the same
					// package.
					locked_packages.Remove(unlocked_package);
				}
			}
		}
		
		return TalentPackageIDs;
	}
}
