/*
 * Shows the player's combat stats in a collapsible panel with a hover tooltip. Each CombatStatStub
 * shows one stat: it polls RunManager every frame, rewrites its text when the value changes and
 * briefly floats the signed difference in a positive or negative label. Hovering a stub raises
 * OnCombatStatHovered, which PlayerCombatStatsPanel uses to fill CombatStatTooltip and line it up
 * with the stub. PlayerCombatStatsPanel decides whether the stat list is expanded from the
 * always-show setting, the toggle input, the post-day sequence and the countdown phase, and it
 * hides the whole panel while the run is over.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class CombatStatTooltip : Panel
{
    public UnityEngine.UI.Image CombatStatIcon;
    public TMPro.TMP_Text CombatStatName;
    public TMPro.TMP_Text CombatStatDescription;

    CombatStat currentCombatStat;

    /// <summary>
    /// Repeated calls with the same stat do nothing. None hides the tooltip, and any other stat
    /// shows it and fills in the icon, name and description.
    /// </summary>
    public void SetCombatStat(CombatStat combat_stat)
    {
        if (currentCombatStat == combat_stat) return;

        currentCombatStat = combat_stat;

        if (currentCombatStat == CombatStat.None)
        {
            Hide();

            return;
        }

        Show();

        CombatStatIcon.sprite = Manager.Get<ResourcesManager>().GetCombatStatIcon(currentCombatStat);
        CombatStatName.text = PlayerClass.GetCombatStatName(currentCombatStat);
        CombatStatDescription.text = PlayerClass.GetCombatStatDescription(currentCombatStat);
    }
}

public class CombatStatStub : Stub, IPointerEnterHandler, IPointerExitHandler
{
    public class CombatStatStubEvent : UnityEvent<CombatStatStub>
    {
    }

    public CombatStatTooltip TooltipPanel;
    public bool DisableParentWhenNotInUse;
    public CombatStatStubEvent OnCombatStatHovered = new CombatStatStubEvent();
    public CombatStat CombatStat;
    public StatDisplayStyle DisplayStyle;
    public UnityEngine.UI.Image StatIcon;
    public TMPro.TMP_Text StatText;
    public TMPro.TMP_Text PositiveStatChangeText;
    public TMPro.TMP_Text NegativeStatChangeText;
    public bool AnimateStatChanges = true;

    ResourcesManager resourcesManager;
    RunManager runManager;

    /// <summary>
    /// Starts at a sentinel, so the first RefreshStat writes the text unless the stat happens to
    /// equal it.
    /// </summary>
    float previousDisplayValue = -1234f;

    Vector2 positiveStatChangeDefaultTextPosition;
    Color positiveStatChangeDefaultTextColor;

    Vector2 negativeStatChangeDefaultTextPosition;
    Color negativeStatChangeDefaultTextColor;

    /// <summary>
    /// The running float-and-fade animation. ResetAllStatChangeObjects sets it to null when the
    /// animation finishes or is killed.
    /// </summary>
    Sequence inProgressStatChangeSequence;

    protected override void Awake()
    {
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();
        runManager = Manager.Get<RunManager>();

        // Visibility depends on the class's primary stats, so setup waits for OnClassSet if no
        // class is set yet. OnCombatStatAdded reruns it later.
        if (runManager.ClassIsSet)
        {
            InitialiseForCurrentClass();
        }
        else
        {
            runManager.OnClassSet.AddListener(InitialiseForCurrentClass);
        }

        StatIcon.sprite = resourcesManager.GetCombatStatIcon(CombatStat);

        PositiveStatChangeText.gameObject.SetActive(false);
        // The default position and color are recorded so that ResetAllStatChangeObjects can undo
        // each animation.
        positiveStatChangeDefaultTextPosition = PositiveStatChangeText.transform.localPosition;
        positiveStatChangeDefaultTextColor = PositiveStatChangeText.color;

        NegativeStatChangeText.gameObject.SetActive(false);
        negativeStatChangeDefaultTextPosition = NegativeStatChangeText.transform.localPosition;
        negativeStatChangeDefaultTextColor = NegativeStatChangeText.color;

        runManager.OnCombatStatAdded.AddListener(InitialiseForCurrentClass);
    }

    void InitialiseForCurrentClass()
    {
        bool currently_in_use = runManager.CharacterClass.PrimaryStats.Contains(CombatStat);

        // Either the stub or its parent is toggled, so a parent holding extra layout can disappear
        // together with the stat.
        if (DisableParentWhenNotInUse)
        {
            transform.parent.gameObject.SetActive(currently_in_use);
        }
        else
        {
            gameObject.SetActive(currently_in_use);
        }

        // Only the critical strike stub listens for Edge of Infinity, which switches it to an
        // unclamped percentage so values above 100% can show.
        if (CombatStat == CombatStat.CriticalStrikeRating)
        {
            runManager.OnEdgeOfInfinityGained.AddListener(OnEdgeOfInfinityGained);
        }
    }

    void OnEdgeOfInfinityGained()
    {
        DisplayStyle = StatDisplayStyle.Percentage_Unclamped;
    }

    void Start()
    {
        // The first draw is not animated, so the starting value replaces the sentinel without
        // showing a change.
        RefreshStat(animate_changes: false);
    }

    void Update()
    {
        RefreshStat(animate_changes: AnimateStatChanges);
    }

    void RefreshStat(bool animate_changes = true)
    {
        float raw_stat_value = runManager.GetCombatStatValue(CombatStat);

        // The text and animation update only when the polled value differs from the last one
        // shown.
        if (raw_stat_value != previousDisplayValue)
        {
            StatText.text = GetDisplayTextForValue(raw_stat_value);
        
            if (animate_changes)
            {
                float stat_change = raw_stat_value - previousDisplayValue;

                if (Mathf.Abs(stat_change) > 0f)
                {
                    AnimateStatChange(stat_change);
                }
            }

            previousDisplayValue = raw_stat_value;
        }
    }

    private string GetDisplayTextForValue(float value)
    {
        // Examples: Integer 2.6 gives 3; Float 1.5 gives 1.50; Percentage_Clamped 1.5 gives 100%
        // while Percentage_Unclamped gives 150%; Multiplier 1.5 gives 1.50x; Seconds 2.34 gives
        // 2.3s.
        switch (DisplayStyle)
        {
            case StatDisplayStyle.Integer:
                {
                    return Mathf.RoundToInt(value).ToString();
                }
            case StatDisplayStyle.Float:
                {
                    return GetValueFormattedAsFloat(value);
                }
            case StatDisplayStyle.Percentage_Unclamped:
                {
                    return GetValueFormattedAsPercentage(value, clamped: false);
                }
            case StatDisplayStyle.Percentage_Clamped:
                {
                    return GetValueFormattedAsPercentage(value, clamped: true);
                }
            case StatDisplayStyle.Multiplier:
                {
                    return GetValueFormattedAsFloat(value) + "x";
                }
            case StatDisplayStyle.Seconds:
                {
                    return GetValueFormattedAsFloat(value, single_dp: true) + "s";
                }

        }

        // Any other style logs an error and falls back to two decimal places.
        Debug.LogError("Unsupported display style: " + DisplayStyle.ToString());
        return GetValueFormattedAsFloat(value);
    }

    string GetValueFormattedAsPercentage(float value, bool clamped = true)
    {
        // Rounds to a whole percent, so 0.256 gives 26; clamped mode limits the result to -100
        // through 100.
        int value_as_percentage = Mathf.RoundToInt(100f * value);

        if (clamped)
        {
            value_as_percentage = Mathf.Clamp(Mathf.RoundToInt(100f * value), -100, 100);
        }

        return string.Format("{0:0}", value_as_percentage) + "%";
    }

    string GetValueFormattedAsFloat(float value, bool single_dp = false)
    {
        string format_string = single_dp ? "{0:0.0}" : "{0:0.00}";

        return string.Format(format_string, value);
    }

    void AnimateStatChange(float stat_change)
    {
        // Killing the old sequence fires its onKill, which resets both labels before the new
        // animation is set up.
        if (inProgressStatChangeSequence != null)
        {
            inProgressStatChangeSequence.Kill();
        }

        TMPro.TMP_Text stat_change_text = stat_change > 0f ? PositiveStatChangeText : NegativeStatChangeText;

        // The change uses the stat's own display style. Only positive changes get a plus, since
        // negatives already carry a minus; for example, -0.05 as a percentage shows -5%.
        stat_change_text.text = (stat_change > 0f ? "+" : "") + GetDisplayTextForValue(stat_change);
        stat_change_text.gameObject.SetActive(true);

        inProgressStatChangeSequence = DOTween.Sequence();

        // The label rises to local y 0 over 0.5 s, holds for 1.5 s, then fades out over 1 s, about
        // 3 s in all.
        inProgressStatChangeSequence.Append(stat_change_text.transform.DOLocalMoveY(0f, 0.5f));
        inProgressStatChangeSequence.AppendInterval(1.5f);
        inProgressStatChangeSequence.Append(stat_change_text.DOFade(0f, 1f));

        inProgressStatChangeSequence.onComplete += ResetAllStatChangeObjects;
        inProgressStatChangeSequence.onKill += ResetAllStatChangeObjects;
    }

    void ResetAllStatChangeObjects()
    {
        PositiveStatChangeText.transform.localPosition = positiveStatChangeDefaultTextPosition;
        PositiveStatChangeText.color = positiveStatChangeDefaultTextColor;
        PositiveStatChangeText.gameObject.SetActive(false);

        NegativeStatChangeText.transform.localPosition = negativeStatChangeDefaultTextPosition;
        NegativeStatChangeText.color = negativeStatChangeDefaultTextColor;
        NegativeStatChangeText.gameObject.SetActive(false);

        inProgressStatChangeSequence = null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        // The hover is reported both through the event and directly to this stub's own tooltip
        // when one is set. On exit, the event gets null and the tooltip gets None.
        OnCombatStatHovered.Invoke(this);

        if (TooltipPanel != null)
        {
            TooltipPanel.SetCombatStat(CombatStat);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnCombatStatHovered.Invoke(null);

        if (TooltipPanel != null)
        {
            TooltipPanel.SetCombatStat(CombatStat.None);
        }
    }
}

public class PlayerCombatStatsPanel : Panel
{
    public CombatStatTooltip CombatStatPanel;
    public GameObject PrimaryCombatStatsParent;
    public TMPro.TMP_Text ToggleDescriptor;
    public Image ShowHideArrowImage;
    public List<CombatStatStub> CombatStatStubs = new List<CombatStatStub>();
    private bool wasShownBeforeLastSequenceEnd;
    public bool CombatStatsShown;

    RunManager runManager;
    LevelManager levelManager;
    GameSequenceManager gameSequenceManager;
    InputManager inputManager;
    PausePanel pausePanel;

    /// <summary>
    /// Gamepad icons are hidden while the level is paused.
    /// </summary>
    public override bool ShowGamepadIcons => base.ShowGamepadIcons && !levelManager.Paused;

    protected void Start()
    {
        runManager = Manager.Get<RunManager>();

        levelManager = Manager.Get<LevelManager>();
        inputManager = Manager.Get<InputManager>();
        uiManager = Manager.Get<UIManager>();

        pausePanel = uiManager.GetPanel<PausePanel>();

        for (int i = 0; i < CombatStatStubs.Count; i++)
        {
            CombatStatStubs[i].OnCombatStatHovered.AddListener(OnCombatStatHovered);
        }

        // Applies the saved always-show setting now, and again whenever it changes.
        RefreshOpenStatus();
        SaveManager.OnAlwaysShowStatsChanged.AddListener(RefreshOpenStatus);

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        gameSequenceManager = Manager.Get<GameSequenceManager>();
        gameSequenceManager.OnSequenceEnded.AddListener(OnGameSequenceComplete);
    }

    void RefreshOpenStatus()
    {
        string toggle_descriptor = Manager.Get<LocalizationManager>().GetLocalizedValue("General-Stats");

        if (SaveManager.GetAlwaysShowStatsEnabled())
        {
            ShowPrimaryCombatStats();
        }
        else
        {
            HidePrimaryCombatStats();
        }

        ToggleDescriptor.text = toggle_descriptor;
    }

    protected override void SlowUpdate()
    {
        base.SlowUpdate();

        // Checked in SlowUpdate: the whole panel hides once the run is over and reappears in any
        // other phase.
        bool run_over = levelManager.CurrentLevelPhase == LevelPhase.RunOver;

        if (run_over && !Hidden)
        {
            Hide();
        }
        else if (!run_over && Hidden)
        {
            Show();
        }
    }

    public void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase == LevelPhase.Countdown)
        {
            // At countdown the list collapses, unless it was open before the last post-day
            // sequence or always-show is on.
            if (!wasShownBeforeLastSequenceEnd && !SaveManager.GetAlwaysShowStatsEnabled())
            {
                HidePrimaryCombatStats();
            }
        }
    }

    void OnGameSequenceComplete(GameSequence game_sequence)
    {
        if (game_sequence is not PostDaySequence)
        {
            return;
        }

        // Records whether the list was open before the post-day sequence forces it open, so the
        // next countdown can restore a collapsed list.
        wasShownBeforeLastSequenceEnd = CombatStatsShown;

        ShowPrimaryCombatStats();
    }

    public void OnCombatStatHovered(CombatStatStub combat_stat_stub)
    {
        CombatStat combat_stat_type = combat_stat_stub == null ? CombatStat.None : combat_stat_stub.CombatStat;

        CombatStatPanel.SetCombatStat(combat_stat_type);
        if (combat_stat_type != CombatStat.None)
        {
            // Only the tooltip's y position follows the hovered stub; its x and z stay where they
            // are.
            CombatStatPanel.RectTransform.position = new Vector3(CombatStatPanel.RectTransform.position.x, combat_stat_stub.RectTransform.position.y, CombatStatPanel.RectTransform.position.z);
        }
    }

    protected override void Update()
    {
        base.Update();

        // The toggle input is ignored while the pause panel is shown.
        if (inputManager.GetStatsPanelTogglePressed() && !pausePanel.Shown)
        {
            OnToggleHiddenPressed();
        }
    }

    public void OnToggleHiddenPressed()
    {
        // With always-show on, the toggle cannot collapse the list.
        if (SaveManager.GetAlwaysShowStatsEnabled()) return;

        if (CombatStatsShown)
        {
            HidePrimaryCombatStats();
        }
        else
        {
            ShowPrimaryCombatStats();
        }
    }

    /// <summary>
    /// Uses the same rounding and clamping as CombatStatStub's percentage format, but writes the
    /// result into the given text.
    /// </summary>
    void DisplayAsPercentage(float value, TMPro.TMP_Text text, bool clamped = true)
    {
        int value_as_percentage = Mathf.RoundToInt(100f * value);

        if (clamped)
        {
            value_as_percentage = Mathf.Clamp(Mathf.RoundToInt(100f * value), -100, 100);
        }

        text.text = string.Format("{0:0}", value_as_percentage) + "%";
    }

    public void HidePrimaryCombatStats()
    {
        CombatStatsShown = false;

        PrimaryCombatStatsParent.SetActive(false);

        // When collapsed, the arrow is unrotated, the panel is 200 wide and any open tooltip is
        // cleared.
        ShowHideArrowImage.rectTransform.localRotation = Quaternion.Euler(Vector3.back * 0f);

        RectTransform.sizeDelta = new Vector2(200f, RectTransform.sizeDelta.y);

        OnCombatStatHovered(null);
    }

    public void ShowPrimaryCombatStats()
    {
        CombatStatsShown = true;

        PrimaryCombatStatsParent.SetActive(true);

        ShowHideArrowImage.rectTransform.localRotation = Quaternion.Euler(Vector3.back * 180f);

        // The expanded width grows from 354 to 516 once the class has more than 10 primary stats.
        float width_to_use = runManager.CharacterClass.PrimaryStats.Count > 10 ? 516f : 354f;

        RectTransform.sizeDelta = new Vector2(width_to_use, RectTransform.sizeDelta.y);
    }
}
