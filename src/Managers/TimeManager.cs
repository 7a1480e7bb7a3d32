/*
 * Keeps Unity's global Time.timeScale at a natural value unless an override is active. The natural
 * value is 0.5 when slow mode is saved and the game is in play, and 1 otherwise. While overridden,
 * natural changes are only stored and take effect when RemoveTimeScaleOverride runs.
 */
using UnityEngine;

public class TimeManager : Manager
{
    public float NaturalTimeScale = 1f;
    private const float NORMAL_TIMESCALE = 1f;
    private const float SLOW_MODE_TIMESCALE = 0.5f;
    public float DefaultNaturalTimeScale
    {
        get
        {
            if (SaveManager.GetSlowModeEnabled() && gameFlowManager.IsInGame)
            {
                return SLOW_MODE_TIMESCALE;
            }
            else
            {
                return NORMAL_TIMESCALE;
            }
        }
    }
    public bool TimeScaleOverriden = false;
    GameFlowManager gameFlowManager;

    protected override void Awake()
    {
        base.Awake();
        // gameFlowManager must be set before DefaultNaturalTimeScale is read, because the getter
        // dereferences it.
        gameFlowManager = Get<GameFlowManager>();

        // Do natural timescale
        SetNaturalTimeScale(DefaultNaturalTimeScale);
        SaveManager.OnSlowModeChanged.AddListener(OnSlowModeChanged);
    }

    private void OnSlowModeChanged()
    {
        SetNaturalTimeScale(DefaultNaturalTimeScale);
    }

    public void SetNaturalTimeScale(float value)
    {
        NaturalTimeScale = value;
        if (!TimeScaleOverriden)
        {
            SetToNaturalTimeScale();
        }
    }

    private void SetToNaturalTimeScale()
    {
        Time.timeScale = NaturalTimeScale;
    }

    public void OverrideTimescale(float value)
    {
        Time.timeScale = value;
        TimeScaleOverriden = true;
    }

    public void RemoveTimeScaleOverride()
    {
        TimeScaleOverriden = false;
        SetToNaturalTimeScale();
    }
}
