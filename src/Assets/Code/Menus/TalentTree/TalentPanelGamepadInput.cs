using UnityEngine;

public class TalentPanelGamepadInput : MonoBehaviour
{
	private TalentPanel talentPanel;

	private TalentManager talentManager;

	private UIManager uiManager;

	private TreeTalentStub mostRecentlySelectedTalentStub;

	private const float TIME_BETWEEN_TALENT_TREE_MOVEMENTS = 0.25f;

	private float lastTalentTreeMovement;

	private bool lastMovementWasOutOfVision;

	private Talent forcedTalent;

	private bool wasPanning;

	private void Awake()
	{
		uiManager = Manager.Get<UIManager>();
		talentManager = Manager.Get<TalentManager>();
		talentPanel = GetComponent<TalentPanel>();
		talentPanel.DayEndPanel.OnHidden.AddListener(SelectCurrentFocusTalent);
		talentPanel.WavesEndPanel.OnHidden.AddListener(SelectCurrentFocusTalent);
		talentPanel.OnTalentStubSelected.AddListener(FrameTalentStub);
		talentPanel.OnFocusForced.AddListener(OnFocusForced);
		Manager.Get<InputModeManager>().OnMostRecentInputIsFromGamepadStateChanged.AddListener(OnMostRecentInputIsFromGamepadStateChanged);
		talentManager.OnTalentTreeRegenerated.AddListener(OnTalentTreeRegenerated);
	}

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

	private void OnFocusForced(Talent talent)
	{
		if (InputManager.GamepadInputEnabled)
		{
			forcedTalent = talent;
		}
	}

	private void FrameTalentStub(TalentStub talent_stub)
	{
		if (InputManager.GamepadInputEnabled && !wasPanning)
		{
			bool flag = !talent_stub.isActiveAndEnabled;
			talent_stub.TargetTalent.TryFocus((!flag) ? 500f : (-1f), false, false, false);
			if (flag)
			{
				lastMovementWasOutOfVision = true;
			}
			mostRecentlySelectedTalentStub = (TreeTalentStub)talent_stub;
		}
	}

	private void OnTalentTreeRegenerated()
	{
		mostRecentlySelectedTalentStub = talentPanel.GetTalentStub(talentManager.CurrentTalentStructure.DefaultTalent);
		if (InputManager.GamepadInputEnabled)
		{
			SelectCurrentFocusTalent();
		}
	}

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

	private void Update()
	{
		if (!talentPanel.CanAcceptInput || (lastMovementWasOutOfVision && talentPanel.FocusTween != null) || (forcedTalent != null && talentPanel.FocusTween != null))
		{
			return;
		}
		lastMovementWasOutOfVision = false;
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
		Vector3 zero = Vector3.zero;
		if (InputManager.TalentedActionSet.PanTalentTreeUp.IsPressed)
		{
			zero += Vector3.up * InputManager.TalentedActionSet.PanTalentTreeUp.Value;
		}
		if (InputManager.TalentedActionSet.PanTalentTreeDown.IsPressed)
		{
			zero += Vector3.down * InputManager.TalentedActionSet.PanTalentTreeDown.Value;
		}
		if (InputManager.TalentedActionSet.PanTalentTreeLeft.IsPressed)
		{
			zero += Vector3.left * InputManager.TalentedActionSet.PanTalentTreeLeft.Value;
		}
		if (InputManager.TalentedActionSet.PanTalentTreeRight.IsPressed)
		{
			zero += Vector3.right * InputManager.TalentedActionSet.PanTalentTreeRight.Value;
		}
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
		MoveTalentTree(zero.normalized);
		if (mostRecentlySelectedTalentStub != null && talentPanel.CanAcceptInput)
		{
			UpdateTalentTreeNavigation();
		}
	}

	private void UpdateTalentTreeNavigation()
	{
		if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != mostRecentlySelectedTalentStub.gameObject)
		{
			SelectCurrentFocusTalent();
		}
		Vector3 zero = Vector3.zero;
		bool flag = false;
		if (InputManager.TalentedActionSet.NavTalentTreeDown.IsPressed && InputManager.TalentedActionSet.NavTalentTreeDown.Value > 0.15f)
		{
			zero += Vector3.down;
			flag = true;
		}
		if (InputManager.TalentedActionSet.NavTalentTreeUp.IsPressed && InputManager.TalentedActionSet.NavTalentTreeUp.Value > 0.15f)
		{
			zero += Vector3.up;
			flag = true;
		}
		if (InputManager.TalentedActionSet.NavTalentTreeLeft.IsPressed && InputManager.TalentedActionSet.NavTalentTreeLeft.Value > 0.15f)
		{
			zero += Vector3.left;
			flag = true;
		}
		if (InputManager.TalentedActionSet.NavTalentTreeRight.IsPressed && InputManager.TalentedActionSet.NavTalentTreeRight.Value > 0.15f)
		{
			zero += Vector3.right;
			flag = true;
		}
		if (flag)
		{
			if (UnityEngine.Time.unscaledTime - lastTalentTreeMovement >= 0.25f)
			{
				Talent talentToFocusInDirection = GetTalentToFocusInDirection(zero);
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

	private Talent GetTalentToFocusInDirection(Vector3 direction)
	{
		Talent value = null;
		Vector2 vector = mostRecentlySelectedTalentStub.TargetTalent.Position;
		Vector2 vector2 = direction * 125f;
		if (talentManager.TalentsByPosition.TryGetValue(vector + vector2, out value))
		{
			return value;
		}
		value = mostRecentlySelectedTalentStub.TargetTalent.GetConnectionInDirection(direction, true);
		if (value != null)
		{
			return value;
		}
		if (Mathf.Abs(direction.x) > 0f && Mathf.Abs(direction.y) > 0f)
		{
			value = GetTalentToFocusInDirection(Vector3.right * Mathf.Sign(direction.x));
			if (value != null)
			{
				return value;
			}
			value = GetTalentToFocusInDirection(Vector3.up * Mathf.Sign(direction.y));
			if (value != null)
			{
				return value;
			}
		}
		else
		{
			Vector2 vector3 = vector2 * 2f;
			if (talentManager.TalentsByPosition.TryGetValue(vector + vector3, out value))
			{
				return value;
			}
			Vector2 vector4 = vector2 * 3f;
			if (talentManager.TalentsByPosition.TryGetValue(vector + vector4, out value))
			{
				return value;
			}
		}
		if (Mathf.Abs(direction.x) <= 0f)
		{
			Vector2 vector5 = (direction + Vector3.right) * 125f;
			if (talentManager.TalentsByPosition.TryGetValue(vector + vector5, out value))
			{
				return value;
			}
			Vector2 vector6 = (direction + Vector3.left) * 125f;
			if (talentManager.TalentsByPosition.TryGetValue(vector + vector6, out value))
			{
				return value;
			}
		}
		if (Mathf.Abs(direction.y) > 0f)
		{
			return value;
		}
		Vector2 vector7 = (direction + Vector3.up) * 125f;
		if (talentManager.TalentsByPosition.TryGetValue(vector + vector7, out value))
		{
			return value;
		}
		Vector2 vector8 = (direction + Vector3.down) * 125f;
		talentManager.TalentsByPosition.TryGetValue(vector + vector8, out value);
		return value;
	}

	private void MoveTalentTree(Vector3 direction)
	{
		RectTransform content = talentPanel.TalentScrollRect.content;
		content.localPosition -= 15f * direction / talentPanel.PreviousScrollPanelScale;
		bool flag = direction.sqrMagnitude > 0f;
		if (wasPanning && !flag)
		{
			Talent talentClosestToPanCenter = talentPanel.GetTalentClosestToPanCenter();
			if (talentClosestToPanCenter != null)
			{
				OnFocusForced(talentClosestToPanCenter);
			}
		}
		wasPanning = flag;
	}
}
