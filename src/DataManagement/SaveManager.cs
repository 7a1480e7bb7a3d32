/*
 * Keeps two static objects, SaveData for progress and the options saved with it, and
 * DeviceSettingsData for options kept per device, each read from its JSON file the first time Data
 * or Device is used. Setters pass their change through Set, which applies it, rewrites both files
 * and only then raises the matching UnityEvent, so listeners read a value already on disk.
 * Discoveries are kept as string references, with potion abilities and ability upgrades given a
 * herb or class suffix so one type can fill several compendium entries.
 * GetDiscoveredTalentForClass rebuilds those same references to count them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps the player's SaveData and DeviceSettingsData as JSON files in Application.persistentDataPath, loaded when first used
/// </summary>
public class SaveManager : Manager
{
	private const string SAVE_DATA_FILE_NAME = "SaveData.json";
	private const string DEVICE_SETTINGS_FILE_NAME = "DeviceSettings.json";

	/// <summary>
	/// IncludeFields makes System.Text.Json read and write public fields, which it skips by
	/// default; IgnoreReadOnlyProperties keeps computed getters out of the files.
	/// </summary>
	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true, WriteIndented = true };

	private static SaveData saveData;
	private static DeviceSettingsData deviceSettingsData;
	/// <summary>
	/// Set only by LoadSaveDataAndDeviceSettings, so Write needs a load to have happened first.
	/// </summary>
	private static string dataDirectory;

	/// <summary>
	/// Raised by the matching setter after its change is written, or by ResetData for
	/// OnSaveDataReset; several setters share one event, as both volumes share OnVolumeChanged.
	/// </summary>
	public static UnityEvent OnSaveDataReset = new UnityEvent();
	public static UnityEvent OnSlowModeChanged = new UnityEvent();
	public static UnityEvent OnLanguageChanged = new UnityEvent();
	public static UnityEvent OnMusicSpeedLockStateChanged = new UnityEvent();
	public static UnityEvent OnAlwaysShowStatsChanged = new UnityEvent();
	public static UnityEvent OnChallengeCompleted = new UnityEvent();
	public static UnityEvent OnChromoprismChanged = new UnityEvent();
	public static UnityEvent OnCompendiumObjectDiscovered = new UnityEvent();
	public static UnityEvent OnGameModeChanged = new UnityEvent();
	public static UnityEvent OnHighestMasteryChanged = new UnityEvent();
	public static UnityEvent OnPostEffectsDisabledStateChanged = new UnityEvent();
	public static UnityEvent OnPreviouslySelectedCharacterSkinChanged = new UnityEvent();
	public static UnityEvent OnPreviouslySelectedMasteryLevelChanged = new UnityEvent();
	public static UnityEvent OnRunInBackgroundStateChanged = new UnityEvent();
	public static UnityEvent OnStreamerModeChanged = new UnityEvent();
	public static UnityEvent OnVolumeChanged = new UnityEvent();

	/// <summary>
	/// The first read of either property loads both files; after a load neither field is null,
	/// since Load falls back to a new object.
	/// </summary>
	private static SaveData Data { get { if (saveData == null) LoadSaveDataAndDeviceSettings(); return saveData; } }
	private static DeviceSettingsData Device { get { if (deviceSettingsData == null) LoadSaveDataAndDeviceSettings(); return deviceSettingsData; } }
	/// <summary>
	/// These options live inside SaveData, not with the device, so ResetData clears them too.
	/// </summary>
	private static PlayerSettingsData Settings => Data.SettingsData;

	/// <summary>
	/// Reads both files from Application.persistentDataPath, using fresh defaults for a missing or unreadable file
	/// </summary>
	public static void LoadSaveDataAndDeviceSettings()
	{
		dataDirectory = Application.persistentDataPath;
		// Both objects are replaced, so any change not yet written is dropped.
		saveData = Load<SaveData>(SAVE_DATA_FILE_NAME);
		deviceSettingsData = Load<DeviceSettingsData>(DEVICE_SETTINGS_FILE_NAME);
	}

	private static T Load<T>(string file_name) where T : new()
	{
		string path = Path.Combine(dataDirectory, file_name);
		try
		{
			// A missing file, or JSON that is the literal null (Deserialize then returns null),
			// both give new T() with its constructor defaults.
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), jsonOptions) ?? new T() : new T();
		}
		catch (Exception e) when (e is JsonException || e is IOException || e is NotSupportedException)
		{
			// Only these three error kinds are caught; the default returned here overwrites the
			// unreadable file at the next write, and any other exception reaches the caller.
			Debug.LogError("Could not read " + path + ": " + e.Message);
			return new T();
		}
	}

	public static void ExportSaveDataAndDeviceSettings()
	{
		// When nothing is loaded yet, reading Data and Device as arguments loads the files, which
		// also sets dataDirectory before Write uses it.
		Write(SAVE_DATA_FILE_NAME, Data);
		Write(DEVICE_SETTINGS_FILE_NAME, Device);
	}

	private static void Write(string file_name, object data)
	{
		Directory.CreateDirectory(dataDirectory);
		string path = Path.Combine(dataDirectory, file_name);
		File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(data, data.GetType(), jsonOptions));
		// The real file is replaced only once the ".tmp" copy is complete, so a write that fails
		// part way leaves the previous file in place.
		File.Move(path + ".tmp", path, true);
	}

	/// <summary>
	/// Replaces the save data (progress and options) with fresh defaults and writes it; device settings are kept
	/// </summary>
	public static void ResetData()
	{
		// Only the save data is replaced; volumes, language, keybindings and display settings
		// survive.
		saveData = new SaveData();
		ExportSaveDataAndDeviceSettings();
		OnSaveDataReset.Invoke();
	}

	// The game changes statistics, achievements and end-screen choices without a setter: they are written when the scene
	// that holds this component ends, and when the game quits
	private void OnDestroy()
	{
		ExportSaveDataAndDeviceSettings();
	}

	/// <summary>
	/// The change is applied, both files are rewritten, then listeners run; a null on_changed just
	/// saves.
	/// </summary>
	private static void Set(Action change, UnityEvent on_changed = null)
	{
		change();
		ExportSaveDataAndDeviceSettings();
		on_changed?.Invoke();
	}

	// Progress
	public static ClassData GetClassData(string class_reference)
	{
		// Class data is kept under the class type name; some callers pass it without the "Class" suffix
		if (!class_reference.EndsWith("Class"))
		{
			// For example "Foo" becomes "FooClass", while "FooClass" is used as is.
			class_reference += "Class";
		}

		ClassData class_data = Data.ClassData.FirstOrDefault(c => c.ClassReference == class_reference);
		if (class_data == null)
		{
			// A class without an entry gets one added in memory only; it reaches disk at the next
			// write.
			class_data = new ClassData(class_reference);
			Data.ClassData.Add(class_data);
		}
		return class_data;
	}

	/// <summary>
	/// Max throws on an empty sequence, so having no class data gives 0.
	/// </summary>
	public static int FurthestDayReachedOnAnyClass() => Data.ClassData.Count == 0 ? 0 : Data.ClassData.Max(c => c.FurthestDayReached);
	public static PlayerAchievementAndStatisticsData GetCurrentStatisticsData() => Data.StatisticsData;

	public static int GetHighestMasteryLevelUnlocked() => Data.HighestMasteryLevelUnlocked;
	/// <summary>
	/// Overwrites the stored level, so this can also lower it.
	/// </summary>
	public static void SetHighestMasteryLevelUnlocked(int mastery_level) => Set(() => Data.HighestMasteryLevelUnlocked = mastery_level, OnHighestMasteryChanged);
	public static int GetHighestMasteryLevelComplete() => Data.HighestMasteryLevelCompleted;
	/// <summary>
	/// Keeps the larger value: stored 5 and passed 3 leaves 5, passed 7 stores 7; the event is
	/// raised either way.
	/// </summary>
	public static void SetHighestMasteryLevelCompleted(int mastery_level) => Set(() => Data.HighestMasteryLevelCompleted = Math.Max(Data.HighestMasteryLevelCompleted, mastery_level), OnHighestMasteryChanged);

	public static List<string> GetChallengesCompleted() => Data.ChallengesCompleted;
	public static void SetChallengeCompleted(ChallengeData challenge)
	{
		// Checked before Set, so completing a challenge twice neither writes nor raises the event
		// again.
		if (!Data.ChallengesCompleted.Contains(challenge.ChallengeReference))
		{
			Set(() => Data.ChallengesCompleted.Add(challenge.ChallengeReference), OnChallengeCompleted);
		}
	}

	public static bool GetEndlessNightmareSeen() => Data.EndlessNightmareSeen;
	public static void SetEndlessNightmareSeen(bool seen) => Set(() => Data.EndlessNightmareSeen = seen);
	public static int GetButterfliesCollected() => Data.ButterfliesCollected;
	public static void AddButterfliesCollected(int amount) => Set(() => Data.ButterfliesCollected += amount);

	public static void ToggleRelicEnabled(Relic relic)
	{
		// The relic's position in GetRelics(false) is its index in RelicsEnabled, so both must
		// keep the same order.
		int index = relic.PlayerClass.GetRelics(false).FindIndex(r => r.GetType() == relic.GetType());
		bool[] relics_enabled = relic.PlayerClass.ClassData.RelicsEnabled;
		// The lambda flips the class's own ClassData array in place, since the array is captured
		// by reference.
		Set(() => relics_enabled[index] = !relics_enabled[index]);
	}

	public static void MarkClassShinySkinEquipped(PlayerClass player_class) => Set(() => GetClassData(player_class.GetType().Name).ShinySkinEverEquipped = true);

	// Choices for the next run
	public static string GetPreviouslySelectedClassType() => Data.PreviouslySelectedClassReference;
	public static PlayerClass GetPreviouslySelectedClass() => PlayerClass.GetClassOfName(Data.PreviouslySelectedClassReference);
	/// <summary>
	/// Raises the skin event because the skin getters read the selected class's ClassData, so a
	/// class change changes the skin they return.
	/// </summary>
	public static void SetPreviouslySelectedClassType(string class_reference) => Set(() => Data.PreviouslySelectedClassReference = class_reference, OnPreviouslySelectedCharacterSkinChanged);

	/// <summary>
	/// Goes through GetClassData, so reading the skin of a class without data creates its entry.
	/// </summary>
	public static string GetPreviouslySelectedSkinType() => GetClassData(Data.PreviouslySelectedClassReference).MostRecentlySelectedSkin;
	public static CharacterSkin GetPreviouslySelectedCharacterSkin() => CharacterSkin.GetCharacterSkin(GetPreviouslySelectedSkinType());
	public static void SetPreviouslySelectedSkinType(string skin_reference) => Set(() => GetClassData(Data.PreviouslySelectedClassReference).MostRecentlySelectedSkin = skin_reference, OnPreviouslySelectedCharacterSkinChanged);
	/// <summary>
	/// Sets the skin of the given class rather than the selected one, yet raises the same event.
	/// </summary>
	public static void SetPreviouslySelectedSkinType(PlayerClass player_class, string skin_reference) => Set(() => GetClassData(player_class.GetType().Name).MostRecentlySelectedSkin = skin_reference, OnPreviouslySelectedCharacterSkinChanged);

	/// <summary>
	/// Stored as an int; an int with no GameMode member is cast back as it is.
	/// </summary>
	public static GameMode GetPreviouslySelectedGameMode() => (GameMode)Data.PreviouslySelectedGameMode;
	public static void SetPreviouslySelectedGameMode(GameMode game_mode) => Set(() => Data.PreviouslySelectedGameMode = (int)game_mode, OnGameModeChanged);

	public static int GetPreviouslySelectedMasteryLevel() => Data.PreviouslySelectedMasteryLevel;

	/// <summary>
	/// Selects the given mastery level, kept between 0 and the highest unlocked, and returns the level selected
	/// </summary>
	public static int SetPreviouslySelectedMasteryLevel(int mastery_level)
	{
		// With highest unlocked 4, asking for 7 stores 4 and asking for -2 stores 0; the clamped
		// value is returned.
		Set(() => Data.PreviouslySelectedMasteryLevel = Math.Clamp(mastery_level, 0, Data.HighestMasteryLevelUnlocked), OnPreviouslySelectedMasteryLevelChanged);
		return Data.PreviouslySelectedMasteryLevel;
	}

	public static string GetPreviouslySelectedWorldReference() => Data.PreviouslySelectedWorldReference;
	public static void SetPreviouslySelectedWorldReference(string world_reference) => Set(() => Data.PreviouslySelectedWorldReference = world_reference);
	public static string GetChromoprismReference() => Data.PreviouslySelectedChromoprismReference;
	public static void SetChromoprismReference(string chromoprism_reference) => Set(() => Data.PreviouslySelectedChromoprismReference = chromoprism_reference, OnChromoprismChanged);

	// Compendium discoveries
	private static void AddDiscovery(List<string> discovered, string reference)
	{
		// Checked before Set, so a repeat discovery neither writes nor raises the event.
		if (!discovered.Contains(reference))
		{
			Set(() => discovered.Add(reference), OnCompendiumObjectDiscovered);
		}
	}

	private static string GetAbilityReference(Type ability_type, HerbType herb_type)
	{
		// Only a PotionAbilityTypes entry with a real herb gets a suffix, as "<full type
		// name>_Mageleaf"; HerbType.Length gives the plain type name.
		return herb_type == HerbType.Length || !StatisticsUtility.PotionAbilityTypes.Contains(ability_type) ? ability_type.ToString() : ability_type.ToString() + "_" + herb_type.ToString();
	}

	private static bool IsAbilityUpgrade(Type talent_type) => talent_type == typeof(AbilityUpgradeATalent) || talent_type == typeof(AbilityUpgradeBTalent);

	public static void AddTalentDiscovery(Type talent_type, PlayerClass player_class)
	{
		// Ability upgrades get "_" plus the class's ReferenceName, one entry per class; without a
		// class the plain type name is stored.
		AddDiscovery(Data.TalentsDiscovered, IsAbilityUpgrade(talent_type) && player_class != null ? talent_type.ToString() + "_" + player_class.ReferenceName : talent_type.ToString());
	}

	public static void AddTalentDiscovery(Talent talent, PlayerClass player_class)
	{
		if (talent is PortalTalent)
		{
			AddDiscovery(Data.PortalsDiscovered, talent.GetType().ToString());
		}
		else if (talent is AbilityGainTalent ability_gain_talent)
		{
			// An ability-gain talent records the ability it grants, with its SecondIngredient as
			// the herb, instead of itself.
			AddAbilityDiscovery(ability_gain_talent.AbilityToGain);
		}
		else
		{
			AddTalentDiscovery(talent.GetType(), player_class);
		}
	}

	public static void AddAbilityDiscovery(Ability ability) => AddDiscovery(Data.TalentsDiscovered, GetAbilityReference(ability.GetType(), ability.SecondIngredient));
	public static void AddAbilityDiscovery(Type ability_type, HerbType herb_type) => AddDiscovery(Data.TalentsDiscovered, GetAbilityReference(ability_type, herb_type));
	public static void AddEnemyDiscovery(EnemyUnit enemy) => AddDiscovery(Data.EnemiesDiscovered, enemy.GetType().ToString());
	public static void AddEliteDiscovery(EliteTraitType elite_trait) => AddDiscovery(Data.ElitesDiscovered, elite_trait.ToString());
	public static void AddCurseDiscovery(EnemyDifficultyBonus curse) => AddDiscovery(Data.CursesDiscovered, curse.GetType().ToString());
	/// <summary>
	/// Hexes and enemy packs are stored by short type Name, the other lists by Type.ToString(),
	/// which includes any namespace; lookups must use the same form.
	/// </summary>
	public static void AddHexDiscovery(Hex hex) => AddDiscovery(Data.HexesDiscovered, hex.GetType().Name);
	public static void AddEnemyPackDiscovery(EnemyPack enemy_pack) => AddDiscovery(Data.EnemyPacksDiscovered, enemy_pack.GetType().Name);

	/// <summary>
	/// These return the stored lists themselves; changes made through them are written only at the
	/// next export.
	/// </summary>
	public static List<string> GetDiscoveredEnemies() => Data.EnemiesDiscovered;
	public static List<string> GetDiscoveredElites() => Data.ElitesDiscovered;
	public static List<string> GetDiscoveredCurses() => Data.CursesDiscovered;
	public static List<string> GetDiscoveredPortals() => Data.PortalsDiscovered;
	public static List<string> GetDiscoveredHexes() => Data.HexesDiscovered;
	public static List<string> GetDiscoveredEnemyPacks() => Data.EnemyPacksDiscovered;

	/// <summary>
	/// Gives the discovered references of the class's compendium entries, one per entry of StatisticsUtility.GetAllTalentAndAbilityTypesForClass
	/// </summary>
	public static List<string> GetDiscoveredTalentForClass(PlayerClass player_class)
	{
		List<string> discovered = new List<string>();
		Dictionary<Type, int> potion_entries = new Dictionary<Type, int>();

		foreach (Type type in StatisticsUtility.GetAllTalentAndAbilityTypesForClass(player_class))
		{
			string reference = type.ToString();
			if (StatisticsUtility.PotionAbilityTypes.Contains(type))
			{
				// herb_index is 0 on the first sighting, so the nth listing of a potion type gets
				// the nth herb: four listings give Bloodthistle, Bubblebloom, Cinderoot and
				// Mageleaf, a fifth gets HerbType.Length and the plain name.
				potion_entries.TryGetValue(type, out int herb_index);
				potion_entries[type] = herb_index + 1;
				reference = GetAbilityReference(type, (HerbType)herb_index);
			}
			else if (IsAbilityUpgrade(type))
			{
				// The same suffix AddTalentDiscovery(Type, PlayerClass) gives ability upgrades.
				reference += "_" + player_class.ReferenceName;
			}

			// Only references found in TalentsDiscovered are returned, so this counts discovered
			// entries, not existing ones.
			if (Data.TalentsDiscovered.Contains(reference))
			{
				discovered.Add(reference);
			}
		}
		return discovered;
	}

	/// <summary>
	/// Summed per discoverable class, so a type listed for two classes counts once for each.
	/// </summary>
	public static int GetDiscoveredTalentCount() => PlayerClass.Classes.Where(c => c.ClassIsDiscoverable).Sum(c => GetDiscoveredTalentForClass(c).Count);

	public static int GetDiscoveredCompendiumEntryCount()
	{
		// Hexes and enemy packs are not part of this total.
		return Data.CursesDiscovered.Count + Data.EnemiesDiscovered.Count + Data.PortalsDiscovered.Count + Data.ElitesDiscovered.Count + GetDiscoveredTalentCount();
	}

	// Options kept with the save data
	public static bool GetMusicSpeedLocked() => Settings.MusicSpeedLocked;
	public static void SetMusicSpeedLocked(bool locked) => Set(() => Settings.MusicSpeedLocked = locked, OnMusicSpeedLockStateChanged);
	public static bool GetWorldRandomized() => Settings.WorldRandomized;
	public static void SetWorldRandomized(bool randomized) => Set(() => Settings.WorldRandomized = randomized);
	public static float GetZoomSpeed() => Settings.ZoomSpeed;
	public static void SetZoomSpeed(float zoom_speed) => Set(() => Settings.ZoomSpeed = zoom_speed);
	public static bool GetScreenShakeDisabled() => Settings.ScreenShakeDisabled;
	public static void SetScreenShakeDisabled(bool disabled) => Set(() => Settings.ScreenShakeDisabled = disabled);
	public static bool GetPostEffectsDisabled() => Settings.PostEffectsDisabled;
	public static void SetPostEffectsDisabled(bool disabled) => Set(() => Settings.PostEffectsDisabled = disabled, OnPostEffectsDisabledStateChanged);
	public static bool GetEnemyVFXDisabled() => Settings.EnemyVFXDisabled;
	public static void SetEnemyVFXDisabled(bool disabled) => Set(() => Settings.EnemyVFXDisabled = disabled);
	public static bool GetRunInBackground() => Settings.RunInBackground;
	public static void SetRunInBackground(bool run_in_background) => Set(() => Settings.RunInBackground = run_in_background, OnRunInBackgroundStateChanged);
	public static bool GetDamageNumbersEnabled() => Settings.DamageNumbersEnabled;
	public static void SetDamageNumbersEnabled(bool enabled) => Set(() => Settings.DamageNumbersEnabled = enabled);
	public static float GetDamageNumberSize() => Settings.DamageNumberSize;
	public static void SetDamageNumberSize(float size) => Set(() => Settings.DamageNumberSize = size);
	public static bool GetAutoFireEnabled() => Settings.AutoFireEnabled;
	public static void SetAutoFireEnabled(bool enabled) => Set(() => Settings.AutoFireEnabled = enabled);
	public static bool GetSlowModeEnabled() => Settings.SlowMode;
	public static void SetSlowModeEnabled(bool enabled) => Set(() => Settings.SlowMode = enabled, OnSlowModeChanged);
	public static bool GetAlwaysShowStatsEnabled() => Settings.AlwaysShowStatsEnabled;
	public static void SetAlwaysShowStatsEnabled(bool enabled) => Set(() => Settings.AlwaysShowStatsEnabled = enabled, OnAlwaysShowStatsChanged);

	// Options kept with the device
	public static float GetMusicVolume() => Device.MusicVolume;
	/// <summary>
	/// Device options survive ResetData; both volume setters raise OnVolumeChanged, so listeners
	/// re-read both values.
	/// </summary>
	public static void SetMusicVolume(float volume) => Set(() => Device.MusicVolume = volume, OnVolumeChanged);
	public static float GetSFXVolume() => Device.SFXVolume;
	public static void SetSFXVolume(float volume) => Set(() => Device.SFXVolume = volume, OnVolumeChanged);
	public static bool GetGamepadInputDisabled() => Device.GamepadInputDisabled;
	// Called with the state of the "disable gamepad input" toggle
	public static void SetGamepadInputDisabled(bool disabled) => Set(() => Device.GamepadInputDisabled = disabled);
	public static bool GetStreamerModeEnabled() => Device.StreamerModeEnabled;
	/// <summary>
	/// StreamerModeEverSet becomes true on any call, even one passing false, recording that a
	/// choice was made.
	/// </summary>
	public static void SetStreamerModeEnabled(bool enabled) => Set(() => { Device.StreamerModeEnabled = enabled; Device.StreamerModeEverSet = true; }, OnStreamerModeChanged);
	/// <summary>
	/// Language.None means no choice is stored and is reported as EN; the stored value stays None.
	/// </summary>
	public static Language GetLanguage() => Device.Language == Language.None ? Language.EN : Device.Language;
	public static void SetLanguage(Language language) => Set(() => Device.Language = language, OnLanguageChanged);

	public static List<Keybinding> GetKeybindingOverrides() => Device.KeybindingOverrides;
	public static void ClearAllKeybindingOverrides() => Set(() => Device.KeybindingOverrides.Clear());

	public static void AddKeybindingOverride(Keybinding keybinding)
	{
		Set(() =>
		{
			// Earlier overrides of the same InputActionReference are removed first, so each action
			// keeps only the latest one.
			Device.KeybindingOverrides.RemoveAll(k => k.InputActionReference == keybinding.InputActionReference);
			Device.KeybindingOverrides.Add(keybinding);
		});
	}

	public static bool GetFullscreenEnabled() => Device.FullscreenEnabled;

	public static void SetFullscreenEnabled(bool enabled)
	{
		Set(() => Device.FullscreenEnabled = enabled);
		// Saved first, then applied to the screen with the stored resolution.
		RefreshResolutionAndFullscreen();
	}

	/// <summary>
	/// Gives the chosen resolution, or the current one when none has been chosen
	/// </summary>
	public static Resolution GetResolution()
	{
		Resolution[] resolutions = Screen.resolutions;
		int index = Device.ResolutionIndex;
		// An out-of-range index, such as -1 or one left from a longer list, gives the current
		// resolution: with 3 resolutions, index 5 falls back.
		return index >= 0 && index < resolutions.Length ? resolutions[index] : Screen.currentResolution;
	}

	public static void SetResolution(Resolution resolution)
	{
		// IndexOf compares with Equals, so a resolution not found in Screen.resolutions stores -1.
		Set(() => Device.ResolutionIndex = Array.IndexOf(Screen.resolutions, resolution));
		RefreshResolutionAndFullscreen();
	}

	public static void RefreshResolutionAndFullscreen()
	{
		Resolution resolution = GetResolution();
		Screen.SetResolution(resolution.width, resolution.height, Device.FullscreenEnabled);
	}
}
