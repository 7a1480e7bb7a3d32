/*
 * Base for UI panels whose visibility is driven through a CanvasGroup. Alpha, interactability and
 * raycast blocking switch together, either instantly (ShowFast, HideFast) or with a fade (Show,
 * Hide). The Hidden flag and the show and hide times are set when a transition starts. The input
 * checks use them to ignore input for a short grace period after a change. Each frame, Update can
 * mirror parent panels, run throttled hooks, follow the mouse, toggle gamepad icon stubs and
 * manage the EventSystem selection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using InControl;

[RequireComponent(typeof(CanvasGroup))]
public class Panel : UIElement
{
    public bool SelectInitiallySelectedButtonOnShow;
    public bool ReselectInitiallySelectedButtonOnSelectionLost;
    public Button InitiallySelectedButton;
    public GameObject InitiallySelectedGameObject;
    public bool ShouldSnapToMouse;
    public bool InvertHorizontalSnap;

    // Events
    public UnityEvent OnNextShown = new UnityEvent();
    public UnityEvent OnShown = new();
    public UnityEvent OnShownStarted = new();
    public UnityEvent OnHidden = new();
    public UnityEvent OnHiddenStarted = new();

    /// <summary>
    /// Length in seconds of the Show and Hide fades.
    /// </summary>
    protected virtual float fadeTime { get { return 0.5f; } }
    public float TimeSinceShown
    {
        get
        {
            // Reading this while hidden logs an error and returns -1.
            if (Hidden)
            {
                Debug.LogError("Trying to get time since a hidden panel was shown.");
                return -1;
            }
            return Time.unscaledTime - lastShowTime;
        }
    }
    public float TimeSinceHidden
    {
        get
        {
            if (Shown)
            {
                Debug.LogError("Trying to get time since a shown panel was hidden.");
                return -1;
            }
            return Time.unscaledTime - lastHideTime;
        }
    }
    public virtual bool IsInteractable
    {
        get
        {
            return true;
        }
    }
    public bool Hidden { get; private set; }
    public bool DoneAcceptingInput
    {
        get
        {
            // Becomes true once the panel has been hidden for more than 0.25 seconds.
            return Hidden && TimeSinceHidden > INPUT_GRACE_TIME;
        }
    }
    public virtual bool CanAcceptInput
    {
        get
        {
            // Input is accepted from 0.25 seconds after a show starts. A running fade counts,
            // because Hidden is cleared when the fade begins.
            return Shown && TimeSinceShown >= INPUT_GRACE_TIME;
        }
    }
    public bool Shown
    {
        get
        {
            return !Hidden;
        }
    }
    public virtual bool ShownByDefault
    {
        get
        {
            return ForceShownByDefault;
        }
    }
    public virtual bool ShowGamepadIcons
    {
        get
        {
            return InputManager.GamepadInputEnabled;
        }
    }

    /// <summary>
    /// When this list is not empty, Update shows this panel while any parent is shown and hides it
    /// otherwise. This overrides direct Show and Hide calls.
    /// </summary>
    public List<Panel> ParentPanels = new List<Panel>();
    public Vector3 GamepadFixedPosition = Vector3.zero;
    protected float lastShowTime;
    protected float lastHideTime;
    const float INPUT_GRACE_TIME = 0.25f;
    public bool ForceShownByDefault;
    protected CanvasGroup canvasGroup;

    public List<GamepadIconStub> GamepadIconStubs = new List<GamepadIconStub>();

    protected override void Awake()
    {
        base.Awake();

        // Set up components.
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        RectTransform = GetComponent<RectTransform>();

        // Listen for input mode changes.
        Manager.Get<InputModeManager>().OnMostRecentInputIsFromGamepadStateChanged.AddListener(OnMostRecentInputIsFromGamepadStateChanged);

        // Disable interactibility if we can't accept it.
        if (!IsInteractable)
        {
            // A non-interactable panel never takes clicks or focus, because ShowFast and Show
            // re-enable these only when IsInteractable is true.
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        // Show/hide.
        if (ShownByDefault)
        {
            // Force is needed because Hidden starts false, so an unforced ShowFast would do
            // nothing here. Forcing also fires the shown events.
            ShowFast(true);
        }
        else
        {
            HideFast(true);
        }

        // Find Gamepad Icon Stubs.
        GetComponentsInChildren<GamepadIconStub>(true, GamepadIconStubs);
    }
    protected virtual void Update()
    {
        // Check parent state.
        if (ParentPanels.Count > 0)
        {
            if (ParentPanels.Exists(p => p.Shown))
            {
                ShowFast();
            }
            else
            {
                HideFast();
            }
        }

        // Call update event functions.
        if (Time.time - lastFastUpdate > FAST_UPDATE_TIME)
        {
            // The hooks are throttled on scaled Time.time, so FastUpdate runs about every 0.1
            // seconds and SlowUpdate every 0.25 seconds. Both stop while the time scale is zero.
            FastUpdate();
            lastFastUpdate = Time.time;
        }
        if (Time.time - lastSlowUpdate > SLOW_UPDATE_TIME)
        {
            SlowUpdate();
            lastSlowUpdate = Time.time;
        }

        // Manage position snapping.
        if (!Hidden && ShouldSnapToMouse)
        {
            transform.position = GetSnapToMousePosition();
        }

        // Show hide gamepad icons.
        var currentlySelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // A stub is shown only when it is not force-disabled, gamepad icons are enabled, and it
        // either has no connected selectable or that selectable is the current selection.
        for (int i = 0; i < GamepadIconStubs.Count; i++)
        {
            GamepadIconStub stub = GamepadIconStubs[i];
            if (stub.ForceDisabled)
            {
                stub.gameObject.SetActive(false);
            }
            else if (!ShowGamepadIcons)
            {
                stub.gameObject.SetActive(false);
            }
            else if (stub.ConnectedSelectable != null && stub.ConnectedSelectable.gameObject != currentlySelected)
            {
                stub.gameObject.SetActive(false);
            }
            else
            {
                stub.gameObject.SetActive(true);
            }
        }

        // Reselect the initially selected gameobject if none is selected.
        if(ReselectInitiallySelectedButtonOnSelectionLost)
        {
            // Restores the default selection when focus is lost, but only after the input grace
            // period.
            if (CanAcceptInput && currentlySelected == null) SelectInitiallySelectedButton();
        }

        // If we're not using a gamepad, deselect the selected object so we know we can use the previously selected gameobject again.
        if (!InputManager.GamepadInputEnabled)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }
    protected virtual void OnMostRecentInputIsFromGamepadStateChanged()
    {
        if (ReselectInitiallySelectedButtonOnSelectionLost)
        {
            // Switching input mode reselects the default target once the panel accepts input.
            if (CanAcceptInput) SelectInitiallySelectedButton();
        }
    }
    Vector3 GetSnapToMousePosition()
    {
        if (InputManager.GamepadInputEnabled)
        {
            return GamepadFixedPosition;
        }

        Vector2 mousePosOut;
        // Converts the mouse position into canvas-local space, so the size-based offset below is
        // added in the same units.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiManager.Canvas.transform as RectTransform, Input.mousePosition, uiManager.Canvas.worldCamera, out mousePosOut);

        var hPercent =  Input.mousePosition.x / Screen.width ;
        var vPercent = Input.mousePosition.y / Screen.height ;

        // The signs choose which side of the cursor the panel sits on. For example, a mouse at x
        // 1500 on a 1920-wide screen gives hPercent of about 0.78, which is above 0.625, so hSign
        // is -1. At y 540 of 1080, vPercent is 0.5, which is above 0.2, so vSign is -1. A 400 by
        // 200 panel then gets an offset of (-200, -100).
        int hSign = hPercent > 0.625f ? -1 : 1;
        int vSign = vPercent > 0.2f ? -1 : 1;
        if (InvertHorizontalSnap)
        {
            hSign *= -1;
        }

        var offset = new Vector2(hSign * RectTransform.sizeDelta.x, RectTransform.sizeDelta.y * vSign) / 2;

        return uiManager.Canvas.transform.TransformPoint(mousePosOut + offset);
    }
    protected virtual void FastUpdate()
    {
    }
    private float lastFastUpdate;
    const float FAST_UPDATE_TIME = 0.1f;
    protected virtual void SlowUpdate()
    {
    }
    private const float SLOW_UPDATE_TIME = 0.25f;
    private float lastSlowUpdate;
    /// <summary>
    /// Shows instantly and fires OnShownStarted and OnShown right away. Force repeats this even
    /// when the panel is already shown.
    /// </summary>
    public virtual void ShowFast(bool force = false)
    {
        if (Hidden || force)
        {
            canvasGroup.alpha = 1;
            if (IsInteractable)
            {
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }
            Hidden = false;
            lastShowTime = Time.unscaledTime;

            OnShownStarted.Invoke();
            OnShown.Invoke();

            if(SelectInitiallySelectedButtonOnShow)
            {
                SelectInitiallySelectedButton();
            }
        }
    }
    public virtual bool BlockInitialButtonSelection
    {
        get
        {
            return false;
        }
    }
    public virtual void SelectInitiallySelectedButton()
    {
        // Selection is set only for gamepad users. The button takes priority, then the game
        // object; with neither, the selection is cleared.
        if (!InputManager.GamepadInputEnabled) return;
        if (BlockInitialButtonSelection) return;
        if (InitiallySelectedButton == null) // Sometimes we don't need a button to be selected.
        {
            if(InitiallySelectedGameObject != null)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(InitiallySelectedGameObject);
            }
            else
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            }
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(InitiallySelectedButton.gameObject);
        }
    }
    public virtual void Show()
    {
        Show(null);
    }
    public virtual void Show(UnityAction on_shown = null)
    {
        if (Hidden)
        {
            // SetUpdate(true) makes the fade ignore the time scale, so it also runs while paused.
            // The callbacks fire only when the fade finishes. OnNextShown then drops its
            // listeners, so each listener is called once.
            canvasGroup.DOFade(1, fadeTime).SetUpdate(true).onComplete += delegate ()
            {
                if(on_shown != null)
                {
                    on_shown.Invoke();
                }
                OnShown.Invoke();
                OnNextShown.Invoke();
                OnNextShown.RemoveAllListeners();
            };
            // Interactability, Hidden and the show time are set at once rather than after the
            // fade, so the grace period starts with the fade.
            if (IsInteractable)
            {
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }
            OnShownStarted.Invoke();
            Hidden = false;
            lastShowTime = Time.unscaledTime;

            if (SelectInitiallySelectedButtonOnShow)
            {
                SelectInitiallySelectedButton();
            }
        }
    }
    public virtual void HideFast(bool force = false)
    {
        if (!Hidden || force)
        {
            if (canvasGroup == null) return;
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            Hidden = true;
            // Both hidden events fire immediately, unlike Hide, where OnHidden waits for the fade
            // to end.
            OnHiddenStarted.Invoke();
            OnHidden.Invoke();
            lastHideTime = Time.unscaledTime;
        }
    }
    public virtual void Hide()
    {
        Hide(null);
    }
    public virtual void Hide(UnityAction on_hidden = null)
    {
        if (canvasGroup == null)
        {
            // Hide can run before Awake has cached the CanvasGroup, so it is fetched here. The
            // call does nothing if the panel has none.
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null) return;
        }
        if (!Hidden)
        {
            OnHiddenStarted.Invoke();
            // The panel stops taking input and counts as hidden at once. After the unscaled fade,
            // on_hidden runs first and then OnHidden.
            Tween tween = canvasGroup.DOFade(0, fadeTime).SetUpdate(true);
            if (on_hidden != null)
            {
                tween.onComplete += on_hidden.Invoke;
            }
            tween.onComplete += OnHidden.Invoke;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            Hidden = true;
            lastHideTime = Time.unscaledTime;
        }
    }
    public virtual void HideThenDestroy()
    {
        // The object is destroyed only after the fade-out completes. If the panel is already
        // hidden, Hide does nothing, so nothing is destroyed.
        Hide(new UnityAction(() => { Destroy(gameObject); }));
    }
}
