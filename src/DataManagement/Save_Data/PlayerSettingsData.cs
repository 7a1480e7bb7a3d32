using System;

/// <summary>
/// Class representing all persistent player settings from the Options menu
/// </summary>
[Serializable]
public class PlayerSettingsData
{
	/// <summary>
	/// Bool indicating whether the music speed is locked
	/// </summary>
	public bool MusicSpeedLocked;
	
	/// <summary>
	/// Bool indicating whether the world is randomized
	/// </summary>
	public bool WorldRandomized;
	
	/// <summary>
	/// Float indicating the zoom speed
	/// </summary>
	public float ZoomSpeed = 1;
	
	/// <summary>
	/// Bool indicating whether screen shake is disabled from the option menu
	/// </summary>
	public bool ScreenShakeDisabled;
	
	/// <summary>
	/// Bool indicating whether post effects are disabled from the option menu
	/// </summary>
	public bool PostEffectsDisabled;
	
	/// <summary>
	/// Bool indicating whether enemy VFX are disabled from the option menu
	/// </summary>
	public bool EnemyVFXDisabled;
	
	/// <summary>
	/// Bool indicating whether the game will continue running when not focused
	/// </summary>
	public bool RunInBackground;
	
	/// <summary>
	/// Bool indicating whether damage number popups are enabled from the option menu
	/// </summary>
	public bool DamageNumbersEnabled;
	
	/// <summary>
	/// Float representing the scale multiplier of damage numbers
	/// </summary>
	public float DamageNumberSize = 1f;
	
	/// <summary>
	/// Bool indicating whether auto fire is enabled
	/// </summary>
	public bool AutoFireEnabled;
	
	/// <summary>
	/// Bool indicating whether Slow Mode is enabled
	/// </summary>
	public bool SlowMode;

	/// <summary>
	/// Bool for always showing in-run stats
	/// </summary>
	public bool AlwaysShowStatsEnabled;
}
