/*
 * Drives the arena's visuals in step with the level's phases: it switches between the game view
 * and the post-run display, crossfades the day and night lighting controllers, fades lane lights,
 * moves spikes and fades fog. Awake records the configured intensity of every lane light and the
 * starting height of every spike, then fades the lights to zero, so later phase changes can fade
 * back to those recorded values. Level phase events and the endless nightmare start event call
 * into it. Update keeps the companion pillar in sync and, in the Detnelat challenge, lights only
 * the lane of the held direction. Which lane light set is used depends on endless mode, endless
 * nightmare progress and whether this is the final night.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Playables;

public class EnvironmentManager : Manager
{
    // Events
    public UnityEvent OnRobotCompleted = new UnityEvent();
    public UnityEvent OnRobotPieceAdded = new UnityEvent();
    public UnityEvent OnRobotPieceRejected = new UnityEvent();

    // Regular references
    public GameObject GameParent;
    public GameObject PostRunDisplayParent;
    public List<Butterfly> Butterflies = new List<Butterfly>();
    public List<RobotPiece> RobotPieces = new List<RobotPiece>();
    public List<SpriteRenderer> Spikes = new List<SpriteRenderer>();
    /// <summary>
    /// Spike y positions captured in Awake, index-aligned with Spikes; AnimateSpikes tweens
    /// relative to these, so repeated calls don't drift.
    /// </summary>
    private List<float> spikeStartHeight = new List<float>();

    public TimeOfDayController DayTimeOfDay;
    public TimeOfDayController NightTimeOfDay;
    public TimeOfDayController UniversalTimeOfDay;

    public SpriteRenderer UnlitFog;
    public SpriteRenderer LitFog;
    public GameObject CompanionPillar;
    public GameObject CompanionParent;

    // Lights
    public List<Light2D> EasyLaneLights = new List<Light2D>();
    public List<Light2D> HardLaneLights = new List<Light2D>();
    public List<Light2D> EternalNightmareLaneLights = new List<Light2D>();
    public List<Light2D> EndlessModeLaneLights = new List<Light2D>();
    /// <summary>
    /// Maps each of the four directions to the entry of EternalNightmareLaneLights at the same
    /// index; Update indexes it with the held direction.
    /// </summary>
    private Dictionary<Direction, Light2D> detnelatLaneLights = new Dictionary<Direction, Light2D>();
    private const float LANE_LIGHT_FADE_DURATION = 1;
    /// <summary>
    /// Configured intensities captured in Awake, each list index-aligned with its light list; the
    /// list overload of SetLightIntensities rejects a pair whose counts differ.
    /// </summary>
    private List<float> easyLaneLightIntensities = new List<float>();
    private List<float> hardLaneLightIntensities = new List<float>();
    private List<float> eternalNightmareLaneLightIntensities = new List<float>();
    private List<float> endlessModeLaneLightIntensities = new List<float>();

    // Fog
    private const float FOG_ENABLED_ALPHA = 0.18f;

    // Configuration
    private float currentVisionRatio = 1;

    // References
    private LevelManager levelManager;
    private GameEventsManager gameEventsManager;
    private EndlessNightmareManager endlessNightmareManager;
    private RunManager runManager;
    private InputManager inputManager;

    // State variables
    private bool initialised;
    /// <summary>
    /// Once set, entering NightInProgress no longer fades lane lights up; nothing here clears it.
    /// </summary>
    private bool laneLightsDisabled;

    protected override void Awake()
    {
        base.Awake();

        SetGameActive();

        // Both controllers are activated; Start then snaps day fully on and night fully off.
        DayTimeOfDay.gameObject.SetActive(true);
        NightTimeOfDay.gameObject.SetActive(true);

        runManager = Manager.Get<RunManager>();
        inputManager = Manager.Get<InputManager>();

        levelManager = Manager.Get<LevelManager>();
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);

        gameEventsManager = Manager.Get<GameEventsManager>();
        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();
        endlessNightmareManager.OnEnlessNightmareBegun.AddListener(OnEndlessNightmareBegun);

        // These reads must come before the fade to zero below, or the recorded intensities would
        // be taken from lights already heading to zero.
        for (int i = 0; i < EasyLaneLights.Count; i += 1)
        {
            easyLaneLightIntensities.Add(EasyLaneLights[i].intensity);
        }

        for (int i = 0; i < HardLaneLights.Count; i += 1)
        {
            hardLaneLightIntensities.Add(HardLaneLights[i].intensity);
        }

        for (int i = 0; i < EternalNightmareLaneLights.Count; i += 1)
        {
            eternalNightmareLaneLightIntensities.Add(EternalNightmareLaneLights[i].intensity);
        }

        for (int i = 0; i < EndlessModeLaneLights.Count; i += 1)
        {
            endlessModeLaneLightIntensities.Add(EndlessModeLaneLights[i].intensity);
        }

        for (int i = 0; i < Spikes.Count; i += 1)
        {
            spikeStartHeight.Add(Spikes[i].transform.position.y);
        }

        // Start disabled
        SetLightIntensities(EasyLaneLights, 0, 0);
        SetLightIntensities(HardLaneLights, 0, 0);
        SetLightIntensities(EternalNightmareLaneLights, 0, 0);
        SetLightIntensities(EndlessModeLaneLights, 0, 0);

        // Add detnelat lane lights
        for (int i = 0; i < 4; i += 1)
        {
            Direction dir = (Direction)i;
            detnelatLaneLights.Add(dir, EternalNightmareLaneLights[i]);
        }
    }

    /// <summary>
    /// Setting initialised here lets SetCurrentWorldBackground know the starting day state has been
    /// applied.
    /// </summary>
    private void Start()
    {
        DayTimeOfDay.EnableInstant();
        NightTimeOfDay.DisableInstant();
        initialised = true;
    }

    protected override void Update()
    {
        base.Update();

        CompanionPillar.SetActive(runManager.CharacterSheet.HasCompanion);

        // The rest only runs in the Detnelat challenge; these lights are the same objects as
        // EternalNightmareLaneLights, so this per-frame override beats any intensity tween on
        // them.
        if (!runManager.CharacterSheet.IsDetnelatChallenge) { return; }

        Direction held_direction = inputManager.GetCurrentDirectionHeld(true);

        // Disable all
        foreach (KeyValuePair<Direction, Light2D> pair in detnelatLaneLights)
        {
            pair.Value.enabled = false;
        }

        // Indexing throws if the held direction is not one of the four keys added in Awake.
        Light2D light = detnelatLaneLights[held_direction];

        light.enabled = true;
        light.intensity = 8;
    }

    /// <summary>
    /// Swaps in the new background's controllers and reapplies the vision ratio; after Start, it
    /// also sets their day/night state from the current phase, since no phase event will fire for
    /// the new controllers.
    /// </summary>
    public void SetCurrentWorldBackground(WorldBackground world_background)
    {
        UniversalTimeOfDay = world_background.UniversalTimeOfDayController;
        NightTimeOfDay = world_background.NightTimeOfDayController;
        DayTimeOfDay = world_background.DayTimeOfDayController;

        SetVisionRange(currentVisionRatio);

        if (UniversalTimeOfDay == null)
        {
            Debug.LogError("UniversalTimeOfDay is missing for " + world_background.WorldRequirementReference);
            return;
        }

        if (NightTimeOfDay == null)
        {
            Debug.LogError("NightTimeOfDay is missing for " + world_background.WorldRequirementReference);
            return;
        }

        if (DayTimeOfDay == null)
        {
            Debug.LogError("DayTimeOfDay is missing for " + world_background.WorldRequirementReference);
            return;
        }

        if (!initialised) { return; }

        // Call these immediately in case the scene is switched from a phase that would not adjust the time of day
        switch (levelManager.CurrentLevelPhase)
        {
            case LevelPhase.Countdown:
                DayTimeOfDay.BeginDisable(3);
                NightTimeOfDay.BeginEnable(3);
                break;
            case LevelPhase.PostDay:
                DayTimeOfDay.BeginEnable(1);
                NightTimeOfDay.BeginDisable(1);
                break;
            default:
                if (levelManager.CombatInProgress)
                {
                    NightTimeOfDay.EnableInstant();
                    DayTimeOfDay.DisableInstant();
                }
                else
                {
                    NightTimeOfDay.DisableInstant();
                    DayTimeOfDay.EnableInstant();
                }
                break;
        }
    }

    public void SetGameActive()
    {
        GameParent.SetActive(true);
        PostRunDisplayParent.SetActive(false);
    }

    public void SetPostRunDisplayActive()
    {
        GameParent.SetActive(false);
        PostRunDisplayParent.SetActive(true);
    }

    /// <summary>
    /// Exactly one fog sprite ends at FOG_ENABLED_ALPHA and the other at 0; for example, true fades
    /// unlit fog to 0.18 and lit fog to 0.
    /// </summary>
    public void ShowFogType(bool unlit_fog, float duration)
    {
        float unlit_alpha = unlit_fog ? FOG_ENABLED_ALPHA : 0;
        float lit_alpha = unlit_fog ? 0 : FOG_ENABLED_ALPHA;

        UnlitFog.DOFade(unlit_alpha, duration);
        LitFog.DOFade(lit_alpha, duration);
    }

    /// <summary>
    /// Scales only the night controller's point lights, and multiplies rather than sets the radii,
    /// so calls compound: 0.5 twice turns an outer radius of 4 into 1.
    /// </summary>
    public void SetVisionRange(float ratio)
    {
        currentVisionRatio = ratio;

        List<Light2D> night_lights = NightTimeOfDay.Lights;

        for (int i = 0; i < night_lights.Count; i += 1)
        {
            Light2D it = night_lights[i];

            if (it.lightType != Light2D.LightType.Point) { continue; }

            it.pointLightInnerRadius *= ratio;
            it.pointLightOuterRadius *= ratio;
        }
    }

    /// <summary>
    /// Sets the flag before fading every set, so later nights keep the lights off.
    /// </summary>
    public void SetLaneLightsDisabled()
    {
        laneLightsDisabled = true;

        SetLightIntensities(EasyLaneLights, 0, 0);
        SetLightIntensities(HardLaneLights, 0, 0);
        SetLightIntensities(EternalNightmareLaneLights, 0, 0);
        SetLightIntensities(EndlessModeLaneLights, 0, 0);
    }

    /// <summary>
    /// Countdown hands over from day to night over 3 seconds; NightInProgress fades lane lights
    /// back to their recorded values and lowers the spikes; PostDay restores day over 1 second and
    /// raises the spikes; WaitingForEnd waits one fade duration and then fades the current set out
    /// over another, about two seconds in total.
    /// </summary>
    private void OnLevelPhaseEntered(LevelPhase phase)
    {
        switch (phase)
        {
            case LevelPhase.Countdown:
                DayTimeOfDay.BeginDisable(3);
                NightTimeOfDay.BeginEnable(3);
                break;
            case LevelPhase.NightInProgress:
                if (!laneLightsDisabled)
                {
                    SetLightIntensities(GetCurrentLightSet(), GetCurrentLightSetIntensities(), LANE_LIGHT_FADE_DURATION);
                }
                AnimateSpikes(false);

                break;
            case LevelPhase.PostDay:
                DayTimeOfDay.BeginEnable(1);
                NightTimeOfDay.BeginDisable(1);
                AnimateSpikes(true);

                break;
            case LevelPhase.WaitingForEnd:
                TimedEvent lane_light_fade = gameEventsManager.AddTimedEvent(LANE_LIGHT_FADE_DURATION);
                lane_light_fade.OnTimedEventEnded.AddListener((TimedEvent timed_event) =>
                {
                    // The light set is chosen when the timed event ends, not when the phase is
                    // entered.
                    SetLightIntensities(GetCurrentLightSet(), 0, LANE_LIGHT_FADE_DURATION);
                });
                break;
        }
    }
    /// <summary>
    /// Starting the endless nightmare returns to the game view if the post-run display was showing.
    /// </summary>
    private void OnEndlessNightmareBegun()
    {
        SetGameActive();
    }

    /// <summary>
    /// Lowering puts each spike 1.5 below its recorded height, raising returns it there, over 0.3
    /// seconds with InCubic easing; a spike recorded at y 2 goes down to 0.5.
    /// </summary>
    public void AnimateSpikes(bool move_up)
    {
        for (int i = 0; i < Spikes.Count; i += 1)
        {
            float target_height = move_up ? spikeStartHeight[i] : spikeStartHeight[i] - 1.5f;
            TweenSettingsExtensions.SetEase(Spikes[i].transform.DOMoveY(target_height, 0.3f), Ease.InCubic);
        }
    }

    /// <summary>
    /// Tweens every light in the list to the same intensity over the given duration.
    /// </summary>
    private void SetLightIntensities(List<Light2D> lights, float intensity, float duration)
    {
        for (int i = 0; i < lights.Count; i += 1)
        {
            lights[i].DOIntensity(intensity, duration);
        }
    }

    /// <summary>
    /// Tweens each light to the intensity at its own index; on a count mismatch it logs and changes
    /// nothing.
    /// </summary>
    private void SetLightIntensities(List<Light2D> lights, List<float> intensities, float duration)
    {
        if(lights.Count != intensities.Count)
        {
            Debug.LogError("Light and intensity mismatch! Ignoring request." );
            return;
        }

        for (int i = 0; i < lights.Count; i += 1)
        {
            lights[i].DOIntensity(intensities[i], duration);
        }
    }

    public void DisableCurrentLaneLights(float duration)
    {
        SetLightIntensities(GetCurrentLightSet(), 0, duration);
    }

    /// <summary>
    /// Priority: endless mode, then endless nightmare, then the final night, where CurrentNight
    /// equals NightsPerRun (5 of 5 gives hard lights); otherwise easy.
    /// </summary>
    private List<Light2D> GetCurrentLightSet()
    {
        if (levelManager.EndlessModeEnabled) { return EndlessModeLaneLights; }
        if (endlessNightmareManager.InProgress) { return EternalNightmareLaneLights; }
        if (levelManager.CurrentNight == levelManager.NightsPerRun) { return HardLaneLights; }

        return EasyLaneLights;
    }  
    /// <summary>
    /// Must follow the same order as GetCurrentLightSet so each set is paired with its own recorded
    /// intensities.
    /// </summary>
    private List<float> GetCurrentLightSetIntensities()
    {
        if (levelManager.EndlessModeEnabled) { return endlessModeLaneLightIntensities; }
        if (endlessNightmareManager.InProgress) { return eternalNightmareLaneLightIntensities; }
        if (levelManager.CurrentNight == levelManager.NightsPerRun) { return hardLaneLightIntensities; }

        return easyLaneLightIntensities;
    }
}
