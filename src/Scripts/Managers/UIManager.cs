using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// manages UI interactions in the game
/// </summary>
public class UIManager : Manager
{
    public UnityEvent<TalentRarity> OnTalentSoundEmulated = new UnityEvent<TalentRarity>();
    public UnityEvent<PitchLevel> OnButtonSoundEmulated = new UnityEvent<PitchLevel>();
    
    public ButtonStubEvent OnButtonClicked = new ButtonStubEvent();
    public ButtonStubEvent OnButtonClickFailed = new ButtonStubEvent();
    
    public UnityEvent OnRollingTextAnimated = new UnityEvent();
    public UnityEvent OnTextHighlighted = new UnityEvent();

    public UnityEvent OnTalentsTalentPackageTakeOverBegun = new UnityEvent();
    public UnityEvent OnTalentStubRerolled = new UnityEvent();

    //all the panels defined in the hierarchy
    private List<Panel> Panels = new List<Panel>();
    
    public void ToggleUIShowing()
    {
        uiShowing = !uiShowing;
        // Only alpha changes here; interactability and raycasts are untouched.
        MainArea.DOFade(uiShowing ? 1f : 0f, 0.5f);
    }
    public SlowFadePanel FadePanel;

    public Canvas Canvas;
    public RectTransform CanvasRectTransform;
    public Camera CameraToScale;

    /// <summary>
    /// the main canvas that all UI elements are under
    /// </summary>
    public CanvasGroup MainArea;

    /// <summary>
    /// the private canvasScaler
    /// </summary>
    private CanvasScaler canvasScaler;
    
    /// <summary>
    /// whether the UI is currently showing
    /// </summary>
    private bool uiShowing = true;
    protected override void Awake()
    {
        base.Awake();
        // Canvas must be assigned before Awake, because the panel lookup and scaler lookup both go
        // through it.
        CanvasRectTransform = Canvas.transform as RectTransform;
        TryPopulatePanels();
        // This must be set before RefreshCameraScale runs below, which reads canvasScaler.
        canvasScaler = Canvas.GetComponent<CanvasScaler>();
        DOTween.SetTweensCapacity(2048, 2048);
        RefreshCameraScale();
    }
    
    /// <summary>
    /// populates the panel list using a get components in children, as a safeguard
    /// </summary>
    private void TryPopulatePanels()
    {
        // The list is filled only once, so panels added later are not found.
        if (Panels.Count > 0)
        {
            return;
        }
        Panels = Canvas.GetComponentsInChildren<Panel>().ToList();
    }

    /// <summary>
    /// updates the game camera to be scaled properly
    /// </summary>
    public void RefreshCameraScale()
    {
        if (CameraToScale == null)
        {
            return;
        }
        // Integer pixel width over the float reference width. For example, a 2160 screen over a
        // 1080 reference gives 2, so a size of 5 becomes 10. Each call multiplies the current
        // size, so a second call would give 20.
        var scaling_factor = Screen.width / canvasScaler.referenceResolution.x;
        CameraToScale.orthographicSize *= scaling_factor;
    }

    /// <summary>
    /// Gets the panel of type T
    /// </summary>
    /// <typeparam name="T">The type of the panel</typeparam>
    /// <returns>the panel of type T, if found</returns>
    public T GetPanel<T>() where T : Panel
    {
        TryPopulatePanels();
        // This returns the first panel that is T or derives from it, and null when none exists.
        var found_panel = Panels.FirstOrDefault(p => p is T) as T;
        if (found_panel == null)
        {
            Debug.LogError($"Could not find panel of type: {typeof(T)}");
        }
        return found_panel;
    }

    /// <summary>
    /// highlights a text element's game object, which is turned on (for the purpose of text revealing) and punched
    /// </summary>
    /// <param name="target_text">text to highlight</param>
    public void HighlightText(TMP_Text target_text)
    {
        target_text.gameObject.SetActive(true);
        target_text.transform.DOPunchScale(Vector3.one * 0.25f, 0.5f, vibrato:1);
        OnTextHighlighted.Invoke();
    }

    /// <summary>
    /// Rolls the text from a start_value to end_value.
    /// if prefix or suffix are specified, the value will be formatted as such
    /// </summary>
    /// <param name="target_text">text to roll out</param>
    /// <param name="end_value">target value to reach</param>
    /// <param name="start_value">initial value</param>
    /// <param name="prefix">string preceding the number in the text, if formatted</param>
    /// <param name="suffix">string following the number in the text, if formatted</param>
    /// <returns></returns>
    public IEnumerator AnimateRollingText(TMP_Text target_text, int end_value, int start_value = 0, string prefix = "", string suffix = "")
    {
        OnRollingTextAnimated.Invoke();
        target_text.gameObject.SetActive(true);
        var rolling_value = start_value;
        target_text.text = $"{prefix}{start_value}{suffix}";
        while (rolling_value < end_value)
        {
            // This is a tenth of end_value, at least 1, so end_value 250 steps by 25 (about 0.5s
            // at 0.05s per step) and end_value 7 steps by 1.
            var incremental = Mathf.Max(1, end_value/10);
            
            // The step never overshoots end_value. A start below zero jumps to at least zero.
            rolling_value = Mathf.Clamp(rolling_value + incremental, 0, end_value);
            target_text.text = $"{prefix}{rolling_value}{suffix}";
            yield return new WaitForSeconds(0.05f);
        }
        // This covers a start_value at or above end_value, where the loop never runs.
        target_text.text = $"{prefix}{end_value}{suffix}";
        yield return new WaitForSeconds(0.5f);
    }
}

public class ButtonStubEvent : UnityEvent<ButtonStub>
{
    
}
