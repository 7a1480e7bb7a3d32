/*
 * Runs gamepad control of the talent tree panel: analog panning, step-by-step stub navigation,
 * confirming purchases, and keeping the event system's selection on a talent stub. Awake
 * subscribes to panel, manager and input-mode events, which set mostRecentlySelectedTalentStub or
 * queue a forcedTalent for Update to apply. Each frame Update applies any forced focus, pans the
 * scroll content, handles Confirm, and then runs directional navigation, which finds the
 * neighbouring talent through grid lookups and fallbacks. When nothing has been selected yet,
 * selection falls back to the most recently purchased talent and then to the structure's default
 * talent. When panning stops, focus is forced onto the talent nearest the pan centre.
 */
using UnityEngine;

public class TalentPanelGamepadInput : MonoBehaviour
{
	private TalentPanel talentPanel;

	private TalentManager talentManager;

	private UIManager uiManager;

	private TreeTalentStub mostRecentlySelectedTalentStub;

	private const float TIME_BETWEEN_TALENT_TREE_MOVEMENTS = 0.25f;

	/// <summary>
	/// Unscaled time of the last navigation step; a new step needs 0.25 s since this, so holding a
	/// direction moves at most four stubs per second, even with time scale at zero.
	/// </summary>
	private float lastTalentTreeMovement;

	/// <summary>
	/// Set when an off-screen stub was framed; Update then ignores input until the panel's focus
	/// tween has finished.
	/// </summary>
	private bool lastMovementWasOutOfVision;

	/// <summary>
	/// Talent queued by OnFocusForced; Update selects its stub once no focus tween is running, then
	/// clears it.
	/// </summary>
	private Talent forcedTalent;

	/// <summary>
	/// Whether the previous MoveTalentTree call had nonzero pan input; used to detect the frame
	/// panning stops and to stop FrameTalentStub from refocusing during a manual pan.
	/// </summary>
	private bool wasPanning;

	private void Awake()
	{
		uiManager = Manager.Get<UIManager>();
		talentManager = Manager.Get<TalentManager>();
		talentPanel = GetComponent<TalentPanel>();
		// Restore gamepad selection on the tree each time the day-end or waves-end panel is
		// hidden.
		talentPanel.DayEndPanel.OnHidden.AddListener(SelectCurrentFocusTalent);
		talentPanel.WavesEndPanel.OnHidden.AddListener(SelectCurrentFocusTalent);
		talentPanel.OnTalentStubSelected.AddListener(FrameTalentStub);
		talentPanel.OnFocusForced.AddListener(OnFocusForced);
		Manager.Get<InputModeManager>().OnMostRecentInputIsFromGamepadStateChanged.AddListener(OnMostRecentInputIsFromGamepadStateChanged);
		talentManager.OnTalentTreeRegenerated.AddListener(OnTalentTreeRegenerated);
	}

	/// <summary>
	/// Switching away from the gamepad clears tooltips; switching to it while the panel takes input
	/// selects a stub, so navigation has a starting point.
	/// </summary>
	private void OnMostRecentInputIsFromGamepadStateChanged()
	{
		if (!InputManager.GamepadInputEnabled)
		{
			talentPanel.ClearAllTooltips();
		}
		else if (talentPanel.CanAcceptInput)
		{
			SelectCurrentFocusTalent();
		}
	}

	/// <summary>
	/// Only recorded under gamepad input; Update does the actual selection.
	/// </summary>
	private void OnFocusForced(Talent talent)
	{
		if (InputManager.GamepadInputEnabled)
		{
			forcedTalent = talent;
		}
	}

	/// <summary>
	/// Runs when the panel reports a selected stub and after each held navigation direction. A stub
	/// that is not active and enabled counts as out of view: TryFocus gets -1 instead of 500, and
	/// the flag makes Update wait for the tween. The cast below throws if the stub is not a
	/// TreeTalentStub.
	/// </summary>
	private void FrameTalentStub(TalentStub talent_stub)
	{
		if (InputManager.GamepadInputEnabled && !wasPanning)
		{
			bool stubOutOfVision = !talent_stub.isActiveAndEnabled;
			talent_stub.TargetTalent.TryFocus((!stubOutOfVision) ? 500f : (-1f), false, false, false);
			if (stubOutOfVision)
			{
				lastMovementWasOutOfVision = true;
			}
			mostRecentlySelectedTalentStub = (TreeTalentStub)talent_stub;
		}
	}

	/// <summary>
	/// Resets the remembered stub to the new structure's default talent, so later selection and
	/// navigation start there.
	/// </summary>
	private void OnTalentTreeRegenerated()
	{
		mostRecentlySelectedTalentStub = talentPanel.GetTalentStub(talentManager.CurrentTalentStructure.DefaultTalent);
		if (InputManager.GamepadInputEnabled)
		{
			SelectCurrentFocusTalent();
		}
	}

	/// <summary>
	/// Logs an error rather than clearing the selection when no stub can be resolved.
	/// </summary>
	private void SelectCurrentFocusTalent()
	{
		if (!InputManager.GamepadInputEnabled || talentManager.CurrentTalentStructure == null)
		{
			return;
		}
		TreeTalentStub stubToFocusOnShow = GetStubToFocusOnShow();
		if (stubToFocusOnShow == null)
		{
			UnityEngine.Debug.LogError("Could not find a Talent Stub to focus");
		}
		else
		{
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(stubToFocusOnShow.gameObject);
		}
	}

	/// <summary>
	/// The remembered stub is looked up again through the panel by its talent rather than returned
	/// directly.
	/// </summary>
	private TreeTalentStub GetStubToFocusOnShow()
	{
		if (mostRecentlySelectedTalentStub != null)
		{
			return talentPanel.GetTalentStub(mostRecentlySelectedTalentStub.TargetTalent);
		}
		if (talentPanel.MostRecentlyPurchasedTalent != null)
		{
			return talentPanel.GetTalentStub(talentPanel.MostRecentlyPurchasedTalent);
		}
		return talentPanel.GetTalentStub(talentManager.CurrentTalentStructure.DefaultTalent);
	}

	/// <summary>
	/// Input is ignored while the panel can't accept it, or while a focus tween runs after an
	/// out-of-view move or with a forced talent pending.
	/// </summary>
	private void Update()
	{
		if (!talentPanel.CanAcceptInput || (lastMovementWasOutOfVision && talentPanel.FocusTween != null) || (forcedTalent != null && talentPanel.FocusTween != null))
		{
			return;
		}
		lastMovementWasOutOfVision = false;
		// The previous talent is dehovered before the selection moves. forcedTalent is cleared
		// even if the talent has no stub, so a missing stub is dropped rather than retried.
		if (forcedTalent != null)
		{
			TalentStub talentStub = talentPanel.GetTalentStub(forcedTalent);
			if (talentStub != null)
			{
				if (mostRecentlySelectedTalentStub != null)
				{
					talentPanel.DehoverTalent(mostRecentlySelectedTalentStub.TargetTalent);
				}
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(talentStub.gameObject);
			}
			forcedTalent = null;
		}
		// Sums the four analog pan actions, each scaled by its value; up 0.5 plus right 0.5 gives
		// (0.5, 0.5), which is normalized below to about (0.707, 0.707), so pan speed does not
		// depend on stick depth.
		Vector3 panDirection = Vector3.zero;
		if (InputManager.TalentedActionSet.PanTalentTreeUp.IsPressed)
		{
			panDirection += Vector3.up * InputManager.TalentedActionSet.PanTalentTreeUp.Value;
		}
		if (InputManager.TalentedActionSet.PanTalentTreeDown.IsPressed)
		{
			panDirection += Vector3.down * InputManager.TalentedActionSet.PanTalentTreeDown.Value;
		}
		if (InputManager.TalentedActionSet.PanTalentTreeLeft.IsPressed)
		{
			panDirection += Vector3.left * InputManager.TalentedActionSet.PanTalentTreeLeft.Value;
		}
		if (InputManager.TalentedActionSet.PanTalentTreeRight.IsPressed)
		{
			panDirection += Vector3.right * InputManager.TalentedActionSet.PanTalentTreeRight.Value;
		}
		// Confirm only works once both end panels are done taking input. It fires the stub's click
		// event, then, for an unpurchased talent, plays success or failure feedback based on
		// CanBePurchased and attempts the purchase in either case.
		if (InputManager.TalentedActionSet.Confirm.WasPressed && mostRecentlySelectedTalentStub != null && talentPanel.DayEndPanel.DoneAcceptingInput && talentPanel.WavesEndPanel.DoneAcceptingInput)
		{
			Talent targetTalent = mostRecentlySelectedTalentStub.TargetTalent;
			mostRecentlySelectedTalentStub.OnTalentClicked.Invoke(targetTalent);
			if (!targetTalent.Purchased)
			{
				if (mostRecentlySelectedTalentStub.TargetTalent.CanBePurchased)
				{
					uiManager.OnButtonClicked.Invoke(mostRecentlySelectedTalentStub);
				}
				else
				{
					uiManager.OnButtonClickFailed.Invoke(mostRecentlySelectedTalentStub);
				}
				talentManager.TryPurchaseTalent(targetTalent);
			}
		}
		MoveTalentTree(panDirection.normalized);
		if (mostRecentlySelectedTalentStub != null && talentPanel.CanAcceptInput)
		{
			UpdateTalentTreeNavigation();
		}
	}

	/// <summary>
	/// First resyncs the event-system selection if it has drifted from the remembered stub. Each
	/// direction counts only above a 0.15 dead zone, and opposite directions cancel but still count
	/// as pressed. A step needs a shown talent whose stub is active and enabled. FrameTalentStub
	/// runs on every frame a direction is held, even when the step is blocked.
	/// </summary>
	private void UpdateTalentTreeNavigation()
	{
		if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != mostRecentlySelectedTalentStub.gameObject)
		{
			SelectCurrentFocusTalent();
		}
		Vector3 navDirection = Vector3.zero;
		bool navPressed = false;
		if (InputManager.TalentedActionSet.NavTalentTreeDown.IsPressed && InputManager.TalentedActionSet.NavTalentTreeDown.Value > 0.15f)
		{
			navDirection += Vector3.down;
			navPressed = true;
		}
		if (InputManager.TalentedActionSet.NavTalentTreeUp.IsPressed && InputManager.TalentedActionSet.NavTalentTreeUp.Value > 0.15f)
		{
			navDirection += Vector3.up;
			navPressed = true;
		}
		if (InputManager.TalentedActionSet.NavTalentTreeLeft.IsPressed && InputManager.TalentedActionSet.NavTalentTreeLeft.Value > 0.15f)
		{
			navDirection += Vector3.left;
			navPressed = true;
		}
		if (InputManager.TalentedActionSet.NavTalentTreeRight.IsPressed && InputManager.TalentedActionSet.NavTalentTreeRight.Value > 0.15f)
		{
			navDirection += Vector3.right;
			navPressed = true;
		}
		if (navPressed)
		{
			if (UnityEngine.Time.unscaledTime - lastTalentTreeMovement >= 0.25f)
			{
				Talent talentToFocusInDirection = GetTalentToFocusInDirection(navDirection);
				if (talentToFocusInDirection != null && talentToFocusInDirection.GetIsShown())
				{
					TreeTalentStub talentStub = talentPanel.GetTalentStub(talentToFocusInDirection);
					if (talentStub.isActiveAndEnabled)
					{
						mostRecentlySelectedTalentStub = talentStub;
						SelectCurrentFocusTalent();
						lastTalentTreeMovement = UnityEngine.Time.unscaledTime;
					}
				}
			}
			FrameTalentStub(mostRecentlySelectedTalentStub);
		}
	}

	/// <summary>
	/// Talents sit on a 125-unit grid keyed by position. The search tries the adjacent cell, then
	/// the talent's connection in that direction. A diagonal then retries its horizontal and
	/// vertical parts, one level deep. A straight direction tries cells two and three steps away,
	/// then sideways diagonals. For example, at (250, 0) moving right it tries (375, 0), the
	/// connection, (500, 0), (625, 0), (375, 125) and (375, -125).
	/// </summary>
	private Talent GetTalentToFocusInDirection(Vector3 direction)
	{
		Talent foundTalent = null;
		Vector2 currentPosition = mostRecentlySelectedTalentStub.TargetTalent.Position;
		Vector2 stepOffset = direction * 125f;
		if (talentManager.TalentsByPosition.TryGetValue(currentPosition + stepOffset, out foundTalent))
		{
			return foundTalent;
		}
		foundTalent = mostRecentlySelectedTalentStub.TargetTalent.GetConnectionInDirection(direction, true);
		if (foundTalent != null)
		{
			return foundTalent;
		}
		if (Mathf.Abs(direction.x) > 0f && Mathf.Abs(direction.y) > 0f)
		{
			foundTalent = GetTalentToFocusInDirection(Vector3.right * Mathf.Sign(direction.x));
			if (foundTalent != null)
			{
				return foundTalent;
			}
			foundTalent = GetTalentToFocusInDirection(Vector3.up * Mathf.Sign(direction.y));
			if (foundTalent != null)
			{
				return foundTalent;
			}
		}
		else
		{
			Vector2 doubleStepOffset = stepOffset * 2f;
			if (talentManager.TalentsByPosition.TryGetValue(currentPosition + doubleStepOffset, out foundTalent))
			{
				return foundTalent;
			}
			Vector2 tripleStepOffset = stepOffset * 3f;
			if (talentManager.TalentsByPosition.TryGetValue(currentPosition + tripleStepOffset, out foundTalent))
			{
				return foundTalent;
			}
		}
		// Pure vertical input: try the cell one step over and one to the right, then one to the
		// left.
		if (Mathf.Abs(direction.x) <= 0f)
		{
			Vector2 rightDiagonalOffset = (direction + Vector3.right) * 125f;
			if (talentManager.TalentsByPosition.TryGetValue(currentPosition + rightDiagonalOffset, out foundTalent))
			{
				return foundTalent;
			}
			Vector2 leftDiagonalOffset = (direction + Vector3.left) * 125f;
			if (talentManager.TalentsByPosition.TryGetValue(currentPosition + leftDiagonalOffset, out foundTalent))
			{
				return foundTalent;
			}
		}
		// Any input with a vertical part stops here and returns null, because each failed
		// TryGetValue above has reset foundTalent.
		if (Mathf.Abs(direction.y) > 0f)
		{
			return foundTalent;
		}
		Vector2 upDiagonalOffset = (direction + Vector3.up) * 125f;
		if (talentManager.TalentsByPosition.TryGetValue(currentPosition + upDiagonalOffset, out foundTalent))
		{
			return foundTalent;
		}
		Vector2 downDiagonalOffset = (direction + Vector3.down) * 125f;
		talentManager.TalentsByPosition.TryGetValue(currentPosition + downDiagonalOffset, out foundTalent);
		return foundTalent;
	}

	/// <summary>
	/// Moves the content opposite to the stick by 15 units per frame, divided by the panel's
	/// previous scale; at scale 1.5, a full right push moves it 10 units left. On the first frame
	/// without input after panning, focus is forced onto the talent nearest the pan centre.
	/// </summary>
	private void MoveTalentTree(Vector3 direction)
	{
		RectTransform content = talentPanel.TalentScrollRect.content;
		content.localPosition -= 15f * direction / talentPanel.PreviousScrollPanelScale;
		bool isPanning = direction.sqrMagnitude > 0f;
		if (wasPanning && !isPanning)
		{
			Talent talentClosestToPanCenter = talentPanel.GetTalentClosestToPanCenter();
			if (talentClosestToPanCenter != null)
			{
				OnFocusForced(talentClosestToPanCenter);
			}
		}
		wasPanning = isPanning;
	}
}
