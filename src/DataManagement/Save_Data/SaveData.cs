using System;
using System.Collections.Generic;

/// <summary>
/// Class representing all persistent player data that is shared across all classes
/// <para>Per-class data exists in the ClassData types, which exist per PlayerClass and are held in the ClassData list</para>
/// </summary>
[Serializable]
public class SaveData
{
	/// <summary>
	/// The most difficult mastery level the player has reached on any class
	/// </summary>
	public int HighestMasteryLevelUnlocked;
	
	/// <summary>
	/// The highest mastery the player has beaten with any class
	/// </summary>
	public int HighestMasteryLevelCompleted = -1;
	
	/// <summary>
	/// Bool indicating whether all character classes are unlocked
	/// </summary>
	public bool AllClassesUnlocked;
	
	/// <summary>
	/// Bool indicating whether Endless Nightmare mode has been discovered
	/// </summary>
	public bool EndlessNightmareSeen;
	
	/// <summary>
	/// The mastery level that was last chosen when the player started a new run
	/// </summary>
	public int PreviouslySelectedMasteryLevel;
	
	/// <summary>
	/// The GameMode that was last chosen when the player started a new run
	/// </summary>
	public int PreviouslySelectedGameMode;
	
	/// <summary>
	/// The reference of the PlayerClass type that was last chosen when the player started a new run
	/// </summary>
	public string PreviouslySelectedClassReference = "ArcherClass";
	
	/// <summary>
	/// The reference of the World type that was last chosen when the player started a new run
	/// </summary>
	public string PreviouslySelectedWorldReference = "DemonicConveyorBelt";
	
	/// <summary>
	/// A constant reference to the basic Chromoprism to be used as PreviouslySelectedChromoprismReference's default value, for ease of reference
	/// </summary>
	public static string DEFAULT_CHROMOPRISM_REFERENCE { get { return typeof(BasicChromoprism).Name; } }
	
	/// <summary>
	/// The reference of the Chromoprism type that was last chosen when the player started a new run
	/// </summary>
	public string PreviouslySelectedChromoprismReference = SaveData.DEFAULT_CHROMOPRISM_REFERENCE;
	
	/// <summary>
	/// List of challenges the player has completed
	/// </summary>
	public List<string> ChallengesCompleted = new List<string>();
	
	/// <summary>
	/// ClassData for every class, defining the player's talent class level progression with that class
	/// </summary>
	public List<ClassData> ClassData = new List<ClassData>();
	
	/// <summary>
	/// List of talents the player has discovered
	/// </summary>
	public List<string> TalentsDiscovered = new List<string>();
	
	/// <summary>
	/// List of enemies the player has discovered
	/// </summary>
	public List<string> EnemiesDiscovered = new List<string>();
	
	/// <summary>
	/// List of elites the player has discovered
	/// </summary>
	public List<string> ElitesDiscovered = new List<string>();
	
	/// <summary>
	/// List of curses the player has discovered
	/// </summary>
	public List<string> CursesDiscovered = new List<string>();
	
	/// <summary>
	/// List of portals the player has discovered
	/// </summary>
	public List<string> PortalsDiscovered = new List<string>();
	
	/// <summary>
	/// List of hexes the player has discovered
	/// </summary>
	public List<string> HexesDiscovered = new List<string>();
	
	/// <summary>
	/// List of enemy packs the player has discovered
	/// </summary>
	public List<string> EnemyPacksDiscovered = new List<string>();
	
	/// <summary>
	/// The amount of butterflies the player has collected
	/// </summary>
	public int ButterfliesCollected;
	
	/// <summary>
	/// Object holding all options from the Options menu
	/// </summary>
	public PlayerSettingsData SettingsData = new PlayerSettingsData();
	
	/// <summary>
	/// Object holding all Achievement and Statistic values
	/// </summary>
	public PlayerAchievementAndStatisticsData StatisticsData = new PlayerAchievementAndStatisticsData();
}
