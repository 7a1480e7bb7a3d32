/*
 * Reads player input every frame through one shared action set and turns it into a primary attack
 * direction, a secondary direction from arrow and WASD keys, per-slot ability flags, and one-off
 * actions. The one-off actions are the auto-fire toggle, hold-to-restart, and clicking or petting
 * helpers, butterflies and robot pieces. Update works in a fixed order: gamepad attachment,
 * primary direction, secondary direction (which depends on the primary just set), abilities,
 * auto-aim override, clicks, then other actions. When set, OverrideDirection takes precedence over
 * held input. Static helpers convert between Direction values, vectors and angles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;
using InControl;
using UnityEngine.UI;

public class InputManager : Manager
{
	public UnityEvent OnRestartExecuted = new();

	public Camera MainCamera;

	public bool DirectionalInputDisabled = false;

	/// <summary>
	/// When not None, GetCurrentDirectionalInput returns this instead of the player's input;
	/// RefreshAutoFire sets it from the nearest enemy or clears it.
	/// </summary>
	public Direction OverrideDirection = Direction.None;
	/// <summary>
	/// Update never writes None here, so releasing every key keeps the previous direction.
	/// </summary>
	public Direction CurrentInputDirection = Direction.South;
	public Direction CurrentSecondInputDirection = Direction.South;
	/// <summary>
	/// Ten slots: manual input fills only 0 to 4, while auto abilities set all ten.
	/// </summary>
	public bool[] CurrentAbilityInputs = new bool[10];

	public bool AutoAimEnabled = false;

	public bool AutoAbilitiesEnabled = false;

	public UnityEvent<RobotPiece> OnRobotPieceClicked = new UnityEvent<RobotPiece>();

	/// <summary>
	/// A value of -1 means the restart action is not being held.
	/// </summary>
	private float lastRestartStartTime = -1f;

	private RunManager runManager;
	private LevelManager levelManager;
	private CombatManager combatManager;
	private EnvironmentManager environmentManager;

	/// <summary>
	/// Static, so the list lives beyond any one instance, such as across the scene load in
	/// TryExecuteRestart.
	/// </summary>
	private static List<InputDevice> detachedInputDevices = new List<InputDevice>();

	private static TalentedActionSet talentedActionSet;

    /// <summary>
    /// True only when the latest input came from a gamepad and the saved setting does not disable
    /// gamepads.
    /// </summary>
    public static bool GamepadInputEnabled
	{
		get
		{
			if (!Manager.Get<InputModeManager>().MostRecentInputIsFromGamepad)
				return false;
			
			return !SaveManager.GetGamepadInputDisabled();
		}
	}
	
	/// <summary>
	/// Built on first access and shared by every instance.
	/// </summary>
	public static TalentedActionSet TalentedActionSet
	{
		get
		{
			if (talentedActionSet == null)
				talentedActionSet = new TalentedActionSet();
			return talentedActionSet;
		}
	}


	protected override void Awake()
	{
		base.Awake();
		
		runManager = Manager.Get<RunManager>();
		levelManager = Manager.Get<LevelManager>();
		combatManager = Manager.Get<CombatManager>();
		environmentManager = Manager.Get<EnvironmentManager>();
	}

	/// <summary>
	/// Runs every frame from Update. The detach loop walks backwards so indices stay valid if
	/// detaching shrinks Devices. When gamepads are allowed again, every stored device is
	/// reattached and the list emptied.
	/// </summary>
	public static void UpdateDeviceAttachment()
	{
		if (SaveManager.GetGamepadInputDisabled())
		{
			for (int i = InControl.InputManager.Devices.Count - 1; i >= 0; i--)
			{
				var device = InControl.InputManager.Devices[i];
				if (device.DeviceClass == InputDeviceClass.Controller)
				{
					InControl.InputManager.DetachDevice(device);
					detachedInputDevices.Add(device);
				}
			}
		}

		else
		{
			for (int i = 0; i < detachedInputDevices.Count; i++)
			{
				InControl.InputManager.AttachDevice(detachedInputDevices[i]);
			}
			detachedInputDevices.Clear();
		}
	}

	/// <summary>
	/// None maps to the zero vector, so lookups with None are valid.
	/// </summary>
	public static Dictionary<Direction, Vector2> DirectionVectors = new Dictionary<Direction, Vector2>()
	{
		{ Direction.North, Vector2.up },
		{ Direction.South, Vector2.down },
		{ Direction.East, Vector2.right },
		{ Direction.West, Vector2.left },
		{ Direction.None, Vector2.zero }
	};

	/// <summary>
	/// For each direction, a unit vector perpendicular to its entry in DirectionVectors.
	/// </summary>
	public static Dictionary<Direction, Vector2> OrthogonalVectors = new Dictionary<Direction, Vector2>()
	{
		{ Direction.North, Vector2.right },
		{ Direction.South, Vector2.left },
		{ Direction.East, Vector2.up },
		{ Direction.West, Vector2.down },
		{ Direction.None, Vector2.zero }
	};

    /// <summary>
    /// Degrees counterclockwise from +x, matching DirectionVectors: East 0, North 90, West 180,
    /// South -90.
    /// </summary>
    public static Dictionary<Direction, float> DirectionRotations = new Dictionary<Direction, float>()
    {
	    {Direction.North, 90f },
	    {Direction.South, -90f },
	    {Direction.East, 0f },
	    {Direction.West, 180f },
	    {Direction.None, 0f }
    };


	/// <summary>
	/// Updated by GetCurrentDirectionHeld and returned by it when nothing is held and
	/// include_most_recently_held is true.
	/// </summary>
	Direction mostRecentDirectionHeld = Direction.South;

	protected override void Update()
	{
		base.Update();

		UpdateDeviceAttachment();
		
		// The primary direction is read first because GetCurrentShadowDirection skips whichever
		// direction is currently primary.
		var directional_input = GetCurrentDirectionalInput();
		if (directional_input != Direction.None)
			CurrentInputDirection = directional_input;

		var shadow_input = GetCurrentShadowDirection();
		if (shadow_input != Direction.None)
			CurrentSecondInputDirection = shadow_input;
		
		RefreshAbilitiesHeld();

		RefreshAutoFire();
		RefreshSpecialClickEvents();
		RefreshOtherActions();
	}

	private void RefreshOtherActions()
	{
		if(TalentedActionSet.AutoFireToggle.WasPressed)
			SaveManager.SetAutoFireEnabled(!SaveManager.GetAutoFireEnabled());

		// The hold timer starts on the first held frame; if pressed at 10.0, the restart fires on
		// the first frame with Time.time >= 11.5. Releasing resets the timer.
		bool restart_held = TalentedActionSet.RestartRun.IsPressed;
		if (restart_held)
		{
			if (lastRestartStartTime < 0f)
				lastRestartStartTime = Time.time;
			if (Time.time - lastRestartStartTime >= HOLD_TIME_FOR_RESTART)
			{
				TryExecuteRestart();
				return;
			}
		}
		else
			lastRestartStartTime = -1;
	}

	private void TryExecuteRestart()
	{
		// Holding past the threshold calls this every frame; the flag limits the fade and reload
		// to the first call.
		if (restartExecuted)
			return;

		restartExecuted = true;

		// OnRestartExecuted fires before the fade begins; run data is regenerated and the scene
		// loaded only once the fade finishes.
		SlowFadePanel fade_panel = Manager.Get<UIManager>().FadePanel;
		OnRestartExecuted.Invoke();
		fade_panel.FadeTime = 0.75f;
		fade_panel.Show(() =>
		{
			PlayerClass.RegenerateAllRunData();

			SceneManager.LoadScene("InGame");
		});
	}

	private bool restartExecuted = false;

	public void RefreshAbilitiesHeld()
	{
		// Paused: every slot is cleared, so no ability reads as held.
		if (levelManager.Paused)
		{
			for (int i = 0; i < CurrentAbilityInputs.Length; i++)
				CurrentAbilityInputs[i] = false;
		}
		else
		{
			if (AutoAbilitiesEnabled)
			{
				// In auto mode all ten slots switch together: true only if at least 0.75s have
				// passed since the last ability use, combat is in progress, and the countdown
				// ended at least 1.5s ago.
				bool abilities_are_off_cooldown =
					(Time.time - runManager.PlayerInstance.LastAbilityUsedTime) >= 0.75f;

				bool combat_countdown_in_progress = levelManager.CombatInProgress &&
				                                    levelManager.TimeSinceCountdownEnded >= HOLD_TIME_FOR_RESTART;
				
				for (int i = 0; i < CurrentAbilityInputs.Length; i++)
					CurrentAbilityInputs[i] = abilities_are_off_cooldown && combat_countdown_in_progress;
			}
			else
			{
				// Slots 5 to 9 are not written in manual mode.
				CurrentAbilityInputs[0] = TalentedActionSet.Ability0.IsPressed;
				CurrentAbilityInputs[1] = TalentedActionSet.Ability1.IsPressed;
				CurrentAbilityInputs[2] = TalentedActionSet.Ability2.IsPressed;
				CurrentAbilityInputs[3] = TalentedActionSet.Ability3.IsPressed;
				CurrentAbilityInputs[4] = TalentedActionSet.Ability4.IsPressed;
			}
		}
	}

	public void RefreshAutoFire()
	{
		// With auto-aim off, the override is cleared unless the player forces auto fire, in which
		// case the existing override stays.
		if (!AutoAimEnabled)
		{
			if(!runManager.PlayerInstance.AutoFireOverrideForceEnabled)
				OverrideDirection = Direction.None;
			return;
		}


		OverrideDirection = GetDirectionOfClosestEnemyToPlayer();

	}

	/// <summary>
	/// Aims opposite to the closest enemy's facing, so an enemy facing West gives East. With no
	/// enemy it returns South; an enemy facing None makes GetOppositeDirection log an error and
	/// return None.
	/// </summary>
	public Direction GetDirectionOfClosestEnemyToPlayer()
	{
		var closest_enemy = levelManager.GetClosestEnemyToPlayer();
			
		if (closest_enemy == null)
			return Direction.South;

		return GetOppositeDirection(closest_enemy.currentFaceDirection);
	}
	
	public void RefreshSpecialClickEvents()
	{
		// Clicks and petting are ignored in the PostDay and RunOver phases.
		if (levelManager.CurrentLevelPhase == LevelPhase.PostDay || levelManager.CurrentLevelPhase == LevelPhase.RunOver)
			return;
		
		if (Input.GetMouseButtonDown(0))
        {
	        // The mouse position is converted to world space with Camera.main. Each object within
	        // 0.5 world units responds, so one click can hit several objects.
	        Vector2 mouse_position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

	        for (int i = 0; i < combatManager.ActiveHelpers.Count; i++)
	        {
		        var helper = combatManager.ActiveHelpers[i];
		        
		        if (helper.Tags.Contains("Pettable") && Vector2.Distance(mouse_position, helper.transform.position) < 0.5f)
			        helper.RespondToAffection();
	        }


	        for (int i = 0; i < environmentManager.Butterflies.Count; i++)
	        {
		        var butterfly = environmentManager.Butterflies[i];
		        
		        if (Vector2.Distance(mouse_position, butterfly.transform.position) < 0.5f)
			        butterfly.OnClicked();
	        }
	        
	        for (int i = 0; i < environmentManager.RobotPieces.Count; i++)
	        {
		        var robotPiece = environmentManager.RobotPieces[i];
		        
		        if (Vector2.Distance(mouse_position, robotPiece.transform.position) < 0.5f)
			        OnRobotPieceClicked.Invoke(robotPiece);
	        }
        }

        // On every frame the pet action is held, pettable helpers respond, elite butterflies are
        // clicked, and OnRobotPieceClicked fires for each robot piece, whatever its distance from
        // the mouse.
        if (TalentedActionSet.PetTheDog.IsPressed)
        {
	        for (int i = 0; i < combatManager.ActiveHelpers.Count; i++)
	        {
		        var helper = combatManager.ActiveHelpers[i];
		        
		        if (helper.Tags.Contains("Pettable"))
			        helper.RespondToAffection();
	        }
	        
	        for (int i = 0; i < environmentManager.Butterflies.Count; i++)
	        {
		        var butterfly = environmentManager.Butterflies[i];
		        
		        if (butterfly.IsElite)
			        butterfly.OnClicked();
	        }
	        
	        for (int i = 0; i < environmentManager.RobotPieces.Count; i++)
	        {
		        var robotPiece = environmentManager.RobotPieces[i];
		        OnRobotPieceClicked.Invoke(robotPiece);
	        }
        }
	}

	bool OverrideDirectionExists => OverrideDirection != Direction.None;

	/// <summary>
	/// With auto-aim on, "held" means an override exists; otherwise the override is still checked
	/// first inside GetCurrentDirectionalInput.
	/// </summary>
	public bool GetDirectionIsHeld()
	{
		if (AutoAimEnabled)
			return OverrideDirectionExists;
		
		return GetCurrentDirectionalInput() != Direction.None;
	}

	public bool GetShadowIsHeld() => GetCurrentShadowDirection() != Direction.None;
	
	public bool GetFocusOnMostRecentTalentPressed() => TalentedActionSet.ReturnToMostRecentTalent.WasPressed;

	public bool GetPausePressed() => TalentedActionSet.PauseGame.WasPressed;
	public bool GetStatsPanelTogglePressed() => TalentedActionSet.ToggleStats.WasPressed;
	public bool GetDoNotAttackPressed() => TalentedActionSet.StopFire.IsPressed;

	public bool GetHidePurchasedTalentsPressed() => TalentedActionSet.HidePurchasedTalents.IsPressed;

	public bool GetGameSpeedUpPressed() => TalentedActionSet.GameSpeedUp.WasPressed;
	public bool GetGameSpeedDownPressed() => TalentedActionSet.GameSpeedDown.WasPressed;
	
	/// <summary>
	/// The same 1.5s also sets the wait after the countdown before auto abilities fire.
	/// </summary>
	private const float HOLD_TIME_FOR_RESTART = 1.5f;

	/// <summary>
	/// Axis values below 0.35 count as not pressed, filtering small analog deflections.
	/// </summary>
	private const float DEAD_ZONE = 0.35f;
	
	public bool UpPressed
	{
		get
		{
			return TalentedActionSet.AttackUp.IsPressed && TalentedActionSet.AttackUp.Value >= DEAD_ZONE;
		}
	}
	
	public bool DownPressed
	{
		get
		{
			return TalentedActionSet.AttackDown.IsPressed && TalentedActionSet.AttackDown.Value >= DEAD_ZONE;
		}
	}
	
	public bool LeftPressed
	{
		get
		{
			return TalentedActionSet.AttackLeft.IsPressed && TalentedActionSet.AttackLeft.Value >= DEAD_ZONE;
		}
	}
	
	public bool RightPressed
	{
		get
		{
			return TalentedActionSet.AttackRight.IsPressed && TalentedActionSet.AttackRight.Value >= DEAD_ZONE;
		}
	}
	
	/// <summary>
	/// Precedence runs override, then the disabled gate, then held input, so an override still
	/// applies while directional input is disabled.
	/// </summary>
	public Direction GetCurrentDirectionalInput()
	{
		if(OverrideDirection != Direction.None)
			return OverrideDirection;

		if (DirectionalInputDisabled)
			return Direction.None;
		
		return GetCurrentDirectionHeld();
	}

	public Direction GetCurrentDirectionHeld(bool include_most_recently_held = false)
	{
		// Fixed priority North, South, East, West when several are held, so up plus right gives
		// North; each match is also stored in mostRecentDirectionHeld.
		if (UpPressed)
		{
			mostRecentDirectionHeld = Direction.North;
			return mostRecentDirectionHeld;
		}
		if (DownPressed)
		{
			mostRecentDirectionHeld = Direction.South;
			return mostRecentDirectionHeld;
		}
		if (RightPressed)
		{
			mostRecentDirectionHeld = Direction.East;
			return mostRecentDirectionHeld;
		}
		if (LeftPressed)
		{
			mostRecentDirectionHeld = Direction.West;
			return mostRecentDirectionHeld;
		}
		
		if(include_most_recently_held)
			return mostRecentDirectionHeld;
		
		return Direction.None;
	}

	/// <summary>
	/// Reads raw keys rather than the action set. It returns the first held key in the order N, S,
	/// E, W, skipping the current primary direction: with primary North and W+D held, W is skipped
	/// and D gives East.
	/// </summary>
	private Direction GetCurrentShadowDirection()
	{
		if (CurrentInputDirection != Direction.North)
		{
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
				return Direction.North;
		}

		if (CurrentInputDirection != Direction.South)
		{
			if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
				return Direction.South;
		}

		if (CurrentInputDirection != Direction.East)
		{
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
				return Direction.East;
		}

		if (CurrentInputDirection != Direction.West)
		{
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
				return Direction.West;
		}

		return Direction.None;
	}
	
	/// <summary>
	/// Any value other than the four compass directions logs an error and returns None.
	/// </summary>
	public static Direction GetOppositeDirection(Direction direction)
	{
		switch (direction)
		{
			case Direction.North:
				return Direction.South;
			case Direction.South:
				return Direction.North;
			case Direction.East:
				return Direction.West;
			case Direction.West:
				return Direction.East;
			default:
				Debug.LogError("Trying to get oposite direction to undefined direction");
				return Direction.None;
		}
	}


	/// <summary>
	/// Casts 0 to 3 to Direction, relying on the four compass directions having those underlying
	/// values.
	/// </summary>
	public static List<Direction> GetAllDirections()
	{
		var directions = new List<Direction>();

		for (int i = 0; i < 4; i++)
		{
			directions.Add((Direction) i);
		}

		return directions;
	}


	public static Direction GetRandomDirection() => GetRandomDirection(new List<Direction>());

	/// <summary>
	/// Removing a direction that is not in the list does nothing, so duplicates are harmless.
	/// Excluding all four logs an error and returns None; the upper bound of Random.Range is
	/// exclusive here.
	/// </summary>
	public static Direction GetRandomDirection(List<Direction> exclusions)
	{
		var all_directions = GetAllDirections();
		for (int i = 0; i < exclusions.Count; i++)
		{
			all_directions.Remove(exclusions[i]);
		}

		if (all_directions.Count > 0)
			return all_directions[UnityEngine.Random.Range(0, all_directions.Count)];
		
		Debug.LogError("Trying to get a random direction when no options are supplied");
		return Direction.None;
	}

	/// <summary>
	/// The position is offset from the player along the direction, then snapped: East or West sets
	/// y to 0.5, North or South sets x to 0. A player at (2,1,0) with offset 3 East gives
	/// (5,0.5,0); None leaves the player position unchanged.
	/// </summary>
	public static Vector3 GetPositionOffsetFromPlayerInDirection(float offset, Direction direction)
	{
		//This could be hardcoded, but should make it easy to change if we want to adjust the axes we are using
		var directional_vector = DirectionVectors[direction];
		Vector3 position = Manager.Get<RunManager>().PlayerInstance.transform.position + ((Vector3) directional_vector) * offset;
		
		if(direction == Direction.East || direction == Direction.West)
			position.y = 0.5f;
		
		if(direction == Direction.North || direction == Direction.South)
			position.x = 0f;

		return position;
	}

	/// <summary>
	/// Picks the dominant axis. Ties take the y branch, so (1,1) gives North and the zero vector
	/// gives South.
	/// </summary>
	public static Direction GetDirectionFromDirectionalVector(Vector3 directional_vector)
	{
		if (Mathf.Abs(directional_vector.x) > Mathf.Abs(directional_vector.y))
		{
			if (directional_vector.x > 0)
				return Direction.East;
			return Direction.West;
		}

		if (directional_vector.y > 0)
			return Direction.North;
		return Direction.South;
	}
}
