/*
 * Owns the visual camera state. It collects every Chromoprism colour preset by reflection, applies
 * the saved or overriding preset's colour-grading targets and eases the volume toward them each
 * frame. It switches post effects and background running from save settings, and hides layers once
 * a death sequence ends. Damage taken raises the screen shake, throttled to one start per 0.1
 * seconds. A timed event later takes back exactly what was added. Listeners on SaveManager's
 * events re-run the refresh methods whenever those settings change.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class CameraManager : Manager
{
    public List<Chromoprism> AllChromoprisms = new List<Chromoprism>();
    public Camera MainCamera;
    [Header("Camera Controls")]
    public LayerMask PlayerDiedCullingMask;
    [Header("Cinematic Effects")]
    public CinemachineVirtualCamera CameraShakeVirtualCamera;
    private CinemachineBasicMultiChannelPerlin cinemachineBasicMultiChannelPerlin;
    [Header("Post Effects")]
    public GameObject PostEffectsVolume;
    public Volume Volume;
    private ColorAdjustments ColourAdjustments;
    private FilmGrain FilmGrain;
    private Bloom Bloom;
    private ChromaticAberration ChromaticAberration;

    private RunManager runManager;
    private LevelManager levelManager;
    private CombatManager combatManager;
    private GameEventsManager gameEventsManager;
    private SaveManager saveManager;
    private GameSequenceManager gameSequenceManager;

    private Chromoprism overrideChromoprism;

    private float targetHueShift;
    private float targetContrast;
    private float targetSaturation;

    const float TIME_BETWEEN_SCREEN_SHAKE = 0.1f;
    private float lastScreenShake = 0f;

    protected override void Awake()
    {
        base.Awake();

        // Each found type is created with Activator.CreateInstance, so every concrete Chromoprism
        // needs a parameterless constructor.
        List<System.Type> chromeprism_types = TypeUtility.GetNonAbstractInheritedTypesOfType<Chromoprism>();

        for(int i = 0; i < chromeprism_types.Count; i++){
            AllChromoprisms.Add((Chromoprism)System.Activator.CreateInstance(chromeprism_types[i]));
            // Re-sorting after each add leaves the final list ascending by OrderingIndex.
            AllChromoprisms = AllChromoprisms.OrderBy(c => c.OrderingIndex).ToList();;
        }

        // Set up post effects
        Volume.profile.TryGet(out ChromaticAberration);
        // These effect components must be fetched before RefreshChromoprism and
        // RefreshPostEffectsEnabled, which set their active flags.
        Volume.profile.TryGet(out Bloom);
        Volume.profile.TryGet(out FilmGrain);

        // Instant on startup, so the first frame already shows the preset's colours instead of
        // easing into them.
        RefreshChromoprism(true);

        SaveManager.OnChromoprismChanged.AddListener(OnChromoprismChanged);

        RefreshPostEffectsEnabled();
        SaveManager.OnPostEffectsDisabledStateChanged.AddListener(RefreshPostEffectsEnabled);

        runManager = Manager.Get<RunManager>();
        combatManager = Manager.Get<CombatManager>();
        levelManager = Manager.Get<LevelManager>();

        gameEventsManager = Manager.Get<GameEventsManager>();

        gameSequenceManager = Manager.Get<GameSequenceManager>();
        // The sequence and run managers are null-checked, so this manager also works in scenes
        // without them.
        if(gameSequenceManager != null){
            gameSequenceManager.OnSequenceEnded.AddListener(OnSequenceEnded);
        }

        if(runManager != null){
            runManager.OnPlayerDamageTakenNonSelfInflicted.AddListener(OnPlayerDamageTakenNonSelfInflicted);
            // The shake noise component is only fetched here, and shakes are only started by the
            // run manager's damage event.
            cinemachineBasicMultiChannelPerlin = CameraShakeVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        }

        RefreshRunInBackgroundState();
        SaveManager.OnRunInBackgroundStateChanged.AddListener(RefreshRunInBackgroundState);
    }

    void RefreshRunInBackgroundState()
    {
        Application.runInBackground = SaveManager.GetRunInBackground();
    }

    public Chromoprism GetCurrentChromoprism()
    {
        string chromoprism_reference = SaveManager.GetChromoprismReference();
        // The saved reference is matched against class names. If nothing matches, an error is
        // logged and BasicChromoprism is used; the result is null if that type is also absent.
        Chromoprism chromoprism = AllChromoprisms.FirstOrDefault(c => c.GetType().Name == chromoprism_reference);
        if(chromoprism == null){
            Debug.LogError("No Chromoprism of reference: " + chromoprism_reference);
            chromoprism = AllChromoprisms.FirstOrDefault(c => c.GetType().Name == typeof(BasicChromoprism).Name);
        }
        return chromoprism;
    }

    public void SetOverrideChromoprism(Chromoprism override_chromoprism)
    {
        // An override takes precedence over the saved choice, and passing null returns to the
        // saved one. The change is not instant, so Update eases toward it.
        overrideChromoprism = override_chromoprism;
        RefreshChromoprism(false);
    }

    void OnChromoprismChanged()
    {
        RefreshChromoprism();
    }

    private void RefreshChromoprism(bool instant = false)
    {
        Chromoprism chromoprism = GetCurrentChromoprism();
        if(overrideChromoprism != null){
            chromoprism = overrideChromoprism;
        }

        if(Volume != null){
            // ColourAdjustments is only fetched here, so Update's easing does nothing until this
            // has run once with a volume present.
            Volume.profile.TryGet(out ColourAdjustments);
            ColourAdjustments.active = true;
            ChromaticAberration.active = chromoprism.ChromaticAberrationEnabled && !SaveManager.GetPostEffectsDisabled();

            targetContrast = chromoprism.Contrast;
            targetHueShift = chromoprism.HueShift;
            targetSaturation = chromoprism.Saturation;

            // When not instant, only the targets change and Update blends the volume toward them.
            if(instant == true){
                ColourAdjustments.hueShift.value = targetHueShift;
                ColourAdjustments.contrast.value = targetContrast;
                ColourAdjustments.saturation.value = targetSaturation;
            }
        }

    }

    void OnSequenceEnded(GameSequence sequence)
    {
        // Only a death sequence changes the culling mask.
        if(!(sequence is DeathSequence)){
            return;
        }

        MainCamera.cullingMask = PlayerDiedCullingMask.value;
    }

    protected override void Update()
    {
        base.Update();

        if(ColourAdjustments != null){
            // Each frame closes a tenth of the remaining gap. Easing hue from 0 toward 100 gives
            // 10, 19, 27.1 and so on, so the pace depends on frame rate.
            ColourAdjustments.hueShift.value = Mathf.Lerp(ColourAdjustments.hueShift.value, targetHueShift, TIME_BETWEEN_SCREEN_SHAKE);
            ColourAdjustments.contrast.value = Mathf.Lerp(ColourAdjustments.contrast.value, targetContrast, TIME_BETWEEN_SCREEN_SHAKE);
            ColourAdjustments.saturation.value = Mathf.Lerp(ColourAdjustments.saturation.value, targetSaturation, TIME_BETWEEN_SCREEN_SHAKE);
        }
    }

    void RefreshPostEffectsEnabled()
    {
        // Chromatic aberration needs both the preset's permission and post effects to be enabled;
        // film grain and bloom depend only on the setting.
        ChromaticAberration.active = GetCurrentChromoprism().ChromaticAberrationEnabled && !SaveManager.GetPostEffectsDisabled();
        FilmGrain.active = !SaveManager.GetPostEffectsDisabled();
        Bloom.active = !SaveManager.GetPostEffectsDisabled();
    }

    void OnPlayerDamageTakenNonSelfInflicted()
    {
        AddCameraShakeEvent(0.5f, 0.5f, 0.25f);
    }

    void AddCameraShakeEvent(float amplitude, float frequency, float duration)
    {
        // Shakes requested within 0.1 seconds of the last one are dropped, not queued.
        if(Time.time - lastScreenShake < TIME_BETWEEN_SCREEN_SHAKE){
            return;
        }

        if(SaveManager.GetScreenShakeDisabled()){
            return;
        }

        // Gains are added rather than set, so overlapping shakes stack. Two 0.5 shakes give 1.0,
        // and each one's end removes its own 0.5.
        cinemachineBasicMultiChannelPerlin.m_AmplitudeGain += amplitude;
        cinemachineBasicMultiChannelPerlin.m_FrequencyGain += frequency;

        TimedEvent timedEvent = gameEventsManager.AddTimedEvent(duration);
        // Stored in the order amplitude then frequency, which EndCameraShakeEvent reads back by
        // index 0 and 1.
        timedEvent.AssociatedValues.Add(amplitude);
        timedEvent.AssociatedValues.Add(frequency);
        timedEvent.OnTimedEventEnded.AddListener(EndCameraShakeEvent);

        lastScreenShake = Time.time;
    }

    void EndCameraShakeEvent(TimedEvent timed_event)
    {
        // Subtracting the stored amounts returns the gains to their level before this shake began.
        cinemachineBasicMultiChannelPerlin.m_AmplitudeGain -= timed_event.AssociatedValues[0];
        cinemachineBasicMultiChannelPerlin.m_FrequencyGain -= timed_event.AssociatedValues[1];
    }
}
