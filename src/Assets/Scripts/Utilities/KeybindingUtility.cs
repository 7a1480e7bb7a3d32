/*
 * Static lookup tables for the keybinding screen: display labels for input actions, label
 * overrides for some keyboard keys and mouse buttons, category headings, and which actions appear
 * under each category. The action strings in the category lists are the same keys used in the
 * action-label table, so adding an action means adding it to both.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only data; every member is a mutable public static dictionary built when the class is
/// first used.
/// </summary>
public static class KeybindingUtility
{
	/// <summary>
	/// Keys are the action reference names listed per category below; values are the labels shown
	/// to the player, with ability indices shifted so Ability0 reads as Ability 1.
	/// </summary>
	public static Dictionary<string, string> InputActionNamesByInputActionReference = new Dictionary<string, string>()
	{
		{ "AttackUp", "Attack Up" },
		{ "AttackDown", "Attack Down" },
		{ "AttackLeft", "Attack Left" },
		{ "AttackRight", "Attack Right" },
		{ "Ability0", "Ability 1" },
		{ "Ability1", "Ability 2" },
		{ "Ability2", "Ability 3" },
		{ "Ability3", "Ability 4" },
		{ "Ability4", "Ability 5" },
		{ "ReturnToMostRecentTalent", "Focus Recent Talent" },
		{ "HidePurchasedTalents", "Hide Learned Talents" },
		{ "ZoomIn", "Zoom In" },
		{ "ZoomOut", "Zoom Out" },
		{ "ToggleStats", "Toggle Stats" },
		{ "GameSpeedUp", "Game Speed Up" },
		{ "GameSpeedDown", "Game Speed Down" },
		{ "ShowRunInfo", "Show Run Info" },
		{ "RestartRun", "Restart Run" },
		{ "AutoFireToggle", "Toggle Auto Fire" },
		{ "StopFire", "Stop Fire (Hold)" },
	};

	/// <summary>
	/// Replacement labels for these keys: digit-row keys show as bare digits and keypad keys carry
	/// a Num Pad prefix, so the two groups can be told apart in the list.
	/// </summary>
	public static Dictionary<InControl.Key, string> KeyNameOverridesByKey = new Dictionary<InControl.Key, string>()
	{
		{ InControl.Key.Key0, "0" },
		{ InControl.Key.Key1, "1" },
		{ InControl.Key.Key2, "2" },
		{ InControl.Key.Key3, "3" },
		{ InControl.Key.Key4, "4" },
		{ InControl.Key.Key5, "5" },
		{ InControl.Key.Key6, "6" },
		{ InControl.Key.Key7, "7" },
		{ InControl.Key.Key8, "8" },
		{ InControl.Key.Key9, "9" },
		{ InControl.Key.Pad0, "Num Pad 0" },
		{ InControl.Key.Pad1, "Num Pad 1" },
		{ InControl.Key.Pad2, "Num Pad 2" },
		{ InControl.Key.Pad3, "Num Pad 3" },
		{ InControl.Key.Pad4, "Num Pad 4" },
		{ InControl.Key.Pad5, "Num Pad 5" },
		{ InControl.Key.Pad6, "Num Pad 6" },
		{ InControl.Key.Pad7, "Num Pad 7" },
		{ InControl.Key.Pad8, "Num Pad 8" },
		{ InControl.Key.Pad9, "Num Pad 9" },
		{ InControl.Key.PadDivide, "Num Pad Divide" },
		{ InControl.Key.PadMultiply, "Num Pad Multiply" },
		{ InControl.Key.PadMinus, "Num Pad Minus" },
		{ InControl.Key.PadPlus, "Num Pad Plus" },
		{ InControl.Key.PadEnter, "Num Pad Enter" },
		{ InControl.Key.PadPeriod, "Num Pad Period" },
	};

	/// <summary>
	/// Replacement labels for mouse buttons, covering the three main buttons and Button4 through
	/// Button7.
	/// </summary>
	public static Dictionary<InControl.Mouse, string> MouseNameOverridesByKey = new Dictionary<InControl.Mouse, string>()
	{
		{ InControl.Mouse.LeftButton, "Mouse Left" },
		{ InControl.Mouse.RightButton, "Mouse Right" },
		{ InControl.Mouse.MiddleButton, "Mouse Middle" },
		{ InControl.Mouse.Button4, "Mouse 3" },
		{ InControl.Mouse.Button5, "Mouse 4" },
		{ InControl.Mouse.Button6, "Mouse 5" },
		{ InControl.Mouse.Button7, "Mouse 6" },
	};

	/// <summary>
	/// Heading text for each category; it has the same three categories as the action lists that
	/// follow.
	/// </summary>
	public static Dictionary<BindingCategory, string> BindingCategoryNamesByBindingCategory = new Dictionary<BindingCategory, string>()
	{
		{ BindingCategory.Combat, "Combat" },
		{ BindingCategory.TalentTree, "Talent Tree" },
		{ BindingCategory.Utilities, "Utilities" },
	};

	// Defines input actions which have to be added along with the right category
	public static Dictionary<BindingCategory, List<string>> InputActionsReferencesByBindingCategory = new Dictionary<BindingCategory, List<string>>()
	{
		{ BindingCategory.Combat, new List<string>
			{
				"AttackUp",
				"AttackDown",
				"AttackLeft",
				"AttackRight",
				"Ability0",
				"Ability1",
				"Ability2",
				"Ability3",
				"Ability4",
			}},
		{ BindingCategory.TalentTree, new List<string>
			{
				"ReturnToMostRecentTalent",
				"HidePurchasedTalents",
				"ZoomIn",
				"ZoomOut",
			}},
		{ BindingCategory.Utilities, new List<string>
			{
				"ToggleStats",
				"GameSpeedUp",
				"GameSpeedDown",
				"ShowRunInfo",
				"RestartRun",
				"AutoFireToggle",
				"StopFire",
			}},
	};
}
