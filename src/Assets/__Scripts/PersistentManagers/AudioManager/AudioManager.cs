/*
 * Plays the game's music and sound effects from clips loaded out of Resources. Music uses seven
 * looping sources that all keep playing; choosing an intensity only fades volumes so the selected
 * track is audible and the rest are silent, which lets tracks switch without restarting. Sound
 * effects go through five sources with fixed pitches, are dropped if the same path played under
 * 0.1 seconds ago, and can be deferred through tickets that Update fires. Save manager events
 * reload clips or volumes, and game state and scene changes swap in a new state audio handler.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

public class AudioManager : PersistentManager
{
    #region Initialisation

    private LevelManager levelManager;

    //Audio Sources
    private AudioSource MusicSourceTrack0;
    private AudioSource MusicSourceTrack1;
    private AudioSource MusicSourceTrack2;
    private AudioSource MusicSourceTrack3;
    private AudioSource MusicSourceTrack4;
    private AudioSource MusicSourceTrack5;
    private AudioSource MusicSourceTrack6;

    /// <summary>
    /// Filled in Awake after InitialiseMusic has created the sources. MusicAudioSources holds
    /// tracks 0 to 5, and LevelMusicAudioSources holds the low, medium, high and final day tracks.
    /// </summary>
    public List<AudioSource> MusicAudioSources = new List<AudioSource>();
    public List<AudioSource> LevelMusicAudioSources = new List<AudioSource>();


    private AudioSource SFXSourceVeryLowPitch;
    private AudioSource SFXSourceLowPitch;
    private AudioSource SFXSourceMediumPitch;
    private AudioSource SFXSourceHighPitch;
    private AudioSource SFXSourceVeryHighPitch;

    /// <summary>
    /// Pending delayed sounds; Update plays and removes each one once Time.time reaches its
    /// execution time.
    /// </summary>
    public List<PlaySoundTicket> CurrentTickets = new List<PlaySoundTicket>();
    private GameStateAudioHandler currentAudioHandler;
    private GameFlowManager gameFlowManager;

    private const string MENU_MUSIC_REFERENCE = "MainMenuMusic";
    private const string RUN_END_MUSIC_REFERENCE = "RunEndMusic";
    private const string LOW_INTENSITY_MUSIC_REFERENCE = "BackgroundMusicLowIntensity";
    private const string MEDIUM_INTENSITY_MUSIC_REFERENCE = "BackgroundMusicMediumIntensity";
    private const string HIGH_INTENSITY_MUSIC_REFERENCE = "BackgroundMusicHighIntensity";
    private const string FINAL_DAY_INTENSITY_MUSIC_REFERENCE = "BackgroundMusicFinalDay";
    private const string ENDLESS_NIGHTMARE_INTENSITY_MUSIC_REFERENCE = "BackgroundMusicEndlessNightmare";

    private MusicIntensity currentMusicIntensity = MusicIntensity.None;
    /// <summary>
    /// Rebuilt on each InitialiseMusic call; RestartCurrentMusicTrack uses it to find the source
    /// for the current intensity.
    /// </summary>
    private Dictionary<MusicIntensity, AudioSource> MusicTrackSources;

    /// <summary>
    /// Last unscaled play time for each requested path, used to drop repeats within 0.1 seconds.
    /// </summary>
    private Dictionary<string, float> audioPathsByLastPlayedTimestamp = new Dictionary<string, float>();

    private const string AUDIO_FOLDER_NAME = "Audio/";
    private const string MUSIC_FOLDER_NAME = "Music/";
    private const string STREAMER_MODE_MUSIC_FOLDER_NAME = "Music_StreamerMode/";
    private const string WAVES_MODE_MUSIC_FOLDER_NAME = "Music_WavesMode/";
    private const string SFX_FOLDER_NAME = "SFX/";

    protected override void Awake()
    {
        base.Awake();

        // The sources must exist before the volume listeners below can fire and before the lists
        // are built from the source fields.
        InitialiseMusic();

        InitialiseSFX();

        SaveManager.OnVolumeChanged.AddListener(RefreshAudio);
        SaveManager.OnStreamerModeChanged.AddListener(OnStreamerModeChanged);
        SaveManager.OnGameModeChanged.AddListener(OnGameModeChanged);

        MusicAudioSources = new List<AudioSource> { MusicSourceTrack0, MusicSourceTrack1, MusicSourceTrack2, MusicSourceTrack3, MusicSourceTrack4, MusicSourceTrack5 };
        LevelMusicAudioSources = new List<AudioSource> { MusicSourceTrack0, MusicSourceTrack1, MusicSourceTrack2, MusicSourceTrack5 };
    }

    private void OnStreamerModeChanged()
    {
        InitialiseMusic();
    }

    private void OnGameModeChanged()
    {
        // Leaves the menu source untouched so menu music keeps playing while the game mode
        // changes; the other tracks are reloaded from the folder for the new mode.
        InitialiseMusic(false);
    }

    private void Start()
    {
        gameFlowManager = Get<GameFlowManager>();
        gameFlowManager.OnGameStateChanged.AddListener(RefreshGameState);
        // Both the state event and the scene change lead to RefreshGameState, so one transition
        // can create a handler twice; each call disables the previous handler first.
        SceneManager.activeSceneChanged += OnSceneChanged;
    }

    protected override void Update()
    {
        base.Update();

        // Iterates backwards so removing a fired ticket does not shift entries not yet visited.
        // Time.time is scaled, so delays stall while the time scale is 0.
        for (int i = CurrentTickets.Count - 1; i >= 0; i--)
        {
            PlaySoundTicket ticket = CurrentTickets[i];
            if (Time.time >= ticket.ExecutionTime)
            {
                PlaySoundEffect(ticket.Path, ticket.Volume, ticket.PitchLevel);
                CurrentTickets.Remove(ticket);
            }
        }
    }

    private void RefreshGameState(GameState game_state)
    {
        RefreshGameState();
    }

    private void OnSceneChanged(Scene from, Scene to)
    {
        RefreshGameState();
    }

    private void RefreshGameState()
    {
        SetGameState(gameFlowManager.CurrentGameState);
    }

    private void SetGameState(GameState new_state)
    {
        // Only MainMenu and InGame install a handler; any other state keeps whichever handler is
        // current.
        switch (new_state)
        {
            case GameState.MainMenu:
                SetAudioHandler(new MainMenuAudioHandler());
                break;
            case GameState.InGame:
                SetAudioHandler(new InGameAudioHandler());
                break;
        }
    }


    private void SetAudioHandler(GameStateAudioHandler audio_handler)
    {
        if(currentAudioHandler != null)
            currentAudioHandler.Disable();

        currentAudioHandler = audio_handler;
        currentAudioHandler.Enable();
    }

    /// <summary>
    /// Sources are created once and reused. Each call reassigns the clip and calls Play, which
    /// restarts every reloaded track from its start at volume 0; RefreshMusic then fades the
    /// current intensity back in over one second.
    /// </summary>
    private void InitialiseMusic(bool replace_menu_music = true)
    {
        if(MusicSourceTrack0 == null)
            MusicSourceTrack0 = CreateNewAudioSource("MusicSourceTrack0");
        MusicSourceTrack0.clip = GetMusicTrack(LOW_INTENSITY_MUSIC_REFERENCE);
        MusicSourceTrack0.volume = 0f;
        MusicSourceTrack0.loop = true;
        MusicSourceTrack0.Play();

        if (MusicSourceTrack1 == null)
            MusicSourceTrack1 = CreateNewAudioSource("MusicSourceTrack1");
        MusicSourceTrack1.clip = GetMusicTrack(MEDIUM_INTENSITY_MUSIC_REFERENCE);
        MusicSourceTrack1.volume = 0f;
        MusicSourceTrack1.loop = true;
        MusicSourceTrack1.Play();

        if (MusicSourceTrack2 == null)
            MusicSourceTrack2 = CreateNewAudioSource("MusicSourceTrack2");
        MusicSourceTrack2.clip = GetMusicTrack(HIGH_INTENSITY_MUSIC_REFERENCE);
        MusicSourceTrack2.volume = 0f;
        MusicSourceTrack2.loop = true;
        MusicSourceTrack2.Play();

        // Skipped when only the game mode changed, so the menu track keeps its clip and its
        // playback position.
        if (replace_menu_music)
        {
            if (MusicSourceTrack3 == null)
                MusicSourceTrack3 = CreateNewAudioSource("MenuSourceTrack");
            MusicSourceTrack3.clip = GetMusicTrack(MENU_MUSIC_REFERENCE);
            MusicSourceTrack3.volume = 0f;
            MusicSourceTrack3.loop = true;
            MusicSourceTrack3.Play();
        }

        if (MusicSourceTrack4 == null)
            MusicSourceTrack4 = CreateNewAudioSource("RunEndTrack");
        MusicSourceTrack4.clip = GetMusicTrack(RUN_END_MUSIC_REFERENCE);
        MusicSourceTrack4.volume = 0f;
        MusicSourceTrack4.loop = true;
        MusicSourceTrack4.Play();

        if (MusicSourceTrack5 == null)
            MusicSourceTrack5 = CreateNewAudioSource("FinalDayTrack");
        MusicSourceTrack5.clip = GetMusicTrack(FINAL_DAY_INTENSITY_MUSIC_REFERENCE);
        MusicSourceTrack5.volume = 0f;
        MusicSourceTrack5.loop = true;
        MusicSourceTrack5.Play();

        if (MusicSourceTrack6 == null)
            MusicSourceTrack6 = CreateNewAudioSource("EndlessNightmareTrack");
        MusicSourceTrack6.clip = GetMusicTrack(ENDLESS_NIGHTMARE_INTENSITY_MUSIC_REFERENCE);
        MusicSourceTrack6.volume = 0f;
        MusicSourceTrack6.loop = true;
        MusicSourceTrack6.Play();


        MusicTrackSources = new Dictionary<MusicIntensity, AudioSource>
        {
            {MusicIntensity.Low, MusicSourceTrack0},
            {MusicIntensity.Medium, MusicSourceTrack1},
            {MusicIntensity.High, MusicSourceTrack2},
            {MusicIntensity.Menus, MusicSourceTrack3},
            {MusicIntensity.RunEnd, MusicSourceTrack4},
            {MusicIntensity.FinalDay, MusicSourceTrack5},
            {MusicIntensity.EndlessNightmare, MusicSourceTrack6},
        };

        RefreshMusic();
    }

    /// <summary>
    /// Restarts only the low, medium and high intensity tracks, from the beginning and together.
    /// </summary>
    public void RestartMusic()
    {
        MusicSourceTrack0.Play();
        MusicSourceTrack1.Play();
        MusicSourceTrack2.Play();
    }

    private void InitialiseSFX()
    {
        // Each pitch level has its own source because pitch is set on the source and also applies
        // to PlayOneShot clips. The medium source keeps the default pitch of 1.
        SFXSourceVeryLowPitch = CreateNewAudioSource("SFXSourceVeryLowPitch");
        SFXSourceVeryLowPitch.pitch = 0.6f;

        SFXSourceLowPitch = CreateNewAudioSource("SFXSourceLowPitch");
        SFXSourceLowPitch.pitch = 0.8f;

        SFXSourceMediumPitch = CreateNewAudioSource("SFXSourceMediumPitch");

        SFXSourceHighPitch = CreateNewAudioSource("SFXSourceHighPitch");
        SFXSourceHighPitch.pitch = 1.2f;

        SFXSourceVeryHighPitch = CreateNewAudioSource("SFXSourceVeryHighPitch");
        SFXSourceVeryHighPitch.pitch = 1.4f;

        RefreshSFX();
    }

    private AudioSource CreateNewAudioSource(string name)
    {
        // Parented to this manager so the sources live as long as it does.
        AudioSource newSource = new GameObject().AddComponent<AudioSource>();
        newSource.name = name;
        newSource.transform.SetParent(transform);
        return newSource;
    }
    #endregion

    public void PlaySoundEffectAtRandomPitch(string path, float volume = 1f, string backup_path = "", float delay = -1f)
    {
        // Random.Range with ints excludes the upper bound, so this picks an index from 0 to the
        // number of PitchLevel values minus one and casts it.
        PitchLevel random_pitch = (PitchLevel)UnityEngine.Random.Range(0, Enum.GetValues(typeof(PitchLevel)).Length);

        // A negative delay means play now. The delayed path goes through a ticket, which does not
        // carry backup_path.
        if(delay < 0f)
        {
            PlaySoundEffect(path, volume, random_pitch, backup_path);
            return;
        }

        PlaySoundEffectWithDelay(path, delay, volume, random_pitch);
    }

    public void PlaySoundEffectWithDelay(string path, float delay, float volume = 1f, PitchLevel pitch_level = PitchLevel.Medium)
    {
        PlaySoundTicket newTicket = new PlaySoundTicket
        {
            Path = path,
            ExecutionTime = Time.time + delay,
            Volume = volume,
            PitchLevel = pitch_level
        };

        CurrentTickets.Add(newTicket);
    }

    public void PlaySoundEffect(string path, float volume = 1f, PitchLevel pitch_level = PitchLevel.Medium, string backup_path = "")
    {
        // Throttles per path using unscaled time, so a sound requested at 5.00 and again at 5.05
        // plays once, even while the game is paused.
        if(audioPathsByLastPlayedTimestamp.ContainsKey(path) && Time.unscaledTime - audioPathsByLastPlayedTimestamp[path] < 0.1f)
        {
            return;
        }

        AudioClip clip = GetSoundEffect(path);
        if(clip == null)
        {
            // The backup is tried only when the main clip is missing from Resources. If both are
            // missing, nothing plays and no timestamp is recorded.
            if (!string.IsNullOrEmpty(backup_path))
                clip = GetSoundEffect(backup_path);

            if (clip == null)
                return;
        }

        switch(pitch_level)
        {
            case PitchLevel.VeryLow:
                SFXSourceVeryLowPitch.PlayOneShot(clip, volume);
                break;
            case PitchLevel.Low:
                SFXSourceLowPitch.PlayOneShot(clip, volume);
                break;
            case PitchLevel.Medium:
                SFXSourceMediumPitch.PlayOneShot(clip, volume);
                break;
            case PitchLevel.High:
                SFXSourceHighPitch.PlayOneShot(clip, volume);
                break;
            case PitchLevel.VeryHigh:
                SFXSourceVeryHighPitch.PlayOneShot(clip, volume);
                break;
        }

        // The timestamp is stored under the requested path even when the backup clip is the one
        // that played.
        if (audioPathsByLastPlayedTimestamp.ContainsKey(path))
        {
            audioPathsByLastPlayedTimestamp[path] = Time.unscaledTime;
        }
        else
            audioPathsByLastPlayedTimestamp.Add(path, Time.unscaledTime);
    }

    public void SetMusicIntensity(MusicIntensity intensity)
    {
        currentMusicIntensity = intensity;
        RefreshMusic();
    }

    private void RefreshAudio()
    {
        // Volume changes apply instantly rather than fading, so settings changes are heard at
        // once.
        RefreshMusic(true);
        RefreshSFX();
    }

    private void RefreshMusic(bool instantly = false)
    {
        float music_volume = SaveManager.GetMusicVolume();

        // Only the selected intensity gets a nonzero target, and low, menu and run end play at
        // half the music setting. With music volume 0.8 and Low selected, track 0 targets 0.4 and
        // the rest 0; with None, every track targets 0.
        float low_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.Low ? 0.5f : 0f);
        float medium_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.Medium ? 1f : 0f);
        float high_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.High ? 1f : 0f);

        float menu_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.Menus ? 0.5f : 0f);

        float run_end_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.RunEnd ? 0.5f : 0f);

        float final_day_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.FinalDay ? 1f : 0f);
        float nightmare_intensity_volume = music_volume * (currentMusicIntensity == MusicIntensity.EndlessNightmare ? 1f : 0f);

        if (instantly)
        {
            MusicSourceTrack0.volume = low_intensity_volume;
            MusicSourceTrack1.volume = medium_intensity_volume;
            MusicSourceTrack2.volume = high_intensity_volume;
            MusicSourceTrack3.volume = menu_intensity_volume;
            MusicSourceTrack4.volume = run_end_intensity_volume;
            MusicSourceTrack5.volume = final_day_intensity_volume;
            MusicSourceTrack6.volume = nightmare_intensity_volume;
        }
        else
        {
            // SetUpdate(true) runs the one second fades on unscaled time, so they finish while the
            // game is paused.
            MusicSourceTrack0.DOFade(low_intensity_volume, 1f).SetUpdate(true);
            MusicSourceTrack1.DOFade(medium_intensity_volume, 1f).SetUpdate(true);
            MusicSourceTrack2.DOFade(high_intensity_volume, 1f).SetUpdate(true);
            MusicSourceTrack3.DOFade(menu_intensity_volume, 1f).SetUpdate(true);
            MusicSourceTrack4.DOFade(run_end_intensity_volume, 1f).SetUpdate(true);
            MusicSourceTrack5.DOFade(final_day_intensity_volume, 1f).SetUpdate(true);
            MusicSourceTrack6.DOFade(nightmare_intensity_volume, 1f).SetUpdate(true);
        }
    }

    public void RestartCurrentMusicTrack()
    {
        // Requires an intensity that is a key in MusicTrackSources; None, the starting value, is
        // not one, so the lookup throws.
        MusicTrackSources[currentMusicIntensity].Play();
    }

    private void RefreshSFX()
    {
        float sfx_volume = SaveManager.GetSFXVolume();
        SFXSourceVeryLowPitch.volume = sfx_volume;
        SFXSourceLowPitch.volume = sfx_volume;
        SFXSourceMediumPitch.volume = sfx_volume;
        SFXSourceHighPitch.volume = sfx_volume;
        SFXSourceVeryHighPitch.volume = sfx_volume;
    }

    public AudioClip GetMusicTrack(string path)
    {
        // Waves mode is checked last, so its folder wins over streamer mode when both apply.
        string music_folder_to_use = MUSIC_FOLDER_NAME;

        if (SaveManager.GetStreamerModeEnabled())
            music_folder_to_use = STREAMER_MODE_MUSIC_FOLDER_NAME;

        if (SaveManager.GetPreviouslySelectedGameMode() == GameMode.Waves)
            music_folder_to_use = WAVES_MODE_MUSIC_FOLDER_NAME;

        return GetAudioClip(music_folder_to_use + path);
    }

    public AudioClip GetSoundEffect(string path)
    {
        return GetAudioClip(SFX_FOLDER_NAME + path);
    }

    public AudioClip GetAudioClip(string path)
    {
        // Resolves to a path such as Audio/Music/MainMenuMusic under a Resources folder;
        // Resources.Load returns null when nothing is there.
        return Resources.Load<AudioClip>(AUDIO_FOLDER_NAME + path);
    }
}
