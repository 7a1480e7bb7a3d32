using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class responsible for storing device-specific player options
/// </summary>
[Serializable]
public class DeviceSettingsData
{
	/// <summary>
	/// Float between 0 and 1 for the music volume
	/// </summary>
	public float MusicVolume = 0.5f;
	
	/// <summary>
	/// Float between 0 and 1 for the sound effects volume
	/// </summary>
	public float SFXVolume = 0.5f;
	
	/// <summary>
	/// Index of the resolution to use
	/// <para>-1 means no resolution has been chosen</para>
	/// </summary>
	public int ResolutionIndex = -1;
	
	/// <summary>
	/// Bool indicating whether fullscreen is enabled
	/// <para>Enabled by default</para>
	/// </summary>
	public bool FullscreenEnabled = true;
	
	/// <summary>
	/// Bool indicating whether gamepad input is disabled
	/// </summary>
	public bool GamepadInputDisabled;
	
	/// <summary>
	/// Bool indicating whether Streamer mode is enabled
	/// </summary>
	public bool StreamerModeEnabled;
	
	/// <summary>
	/// Whether the player has ever set streamer mode
	/// </summary>
	public bool StreamerModeEverSet;
	
	/// <summary>
	/// Enum representing the language to use for displaying text
	/// </summary>
	public Language Language = Language.None;
	
	/// <summary>
	/// List of the player's current keybinding overrides
	/// </summary>
	public List<Keybinding> KeybindingOverrides = new List<Keybinding>();
}
