/*
 * Sets menu music on Enable by switching to Menus intensity and restarting the track. An
 * easter-egg event then switches to FinalDay intensity, and starting a run sets intensity to None.
 */
using UnityEngine;
using UnityEngine.Events;

public class MainMenuMusicHandler : AudioHandler
{
    private MainMenuManager mainMenuManager;

    public override void Enable()
    {
        mainMenuManager = Manager.Get<MainMenuManager>();
        if(mainMenuManager == null) return;

        mainMenuManager.OnRunStarted.AddListener(OnRunStarted);

        audioManager.SetMusicIntensity(MusicIntensity.Menus);
        audioManager.RestartCurrentMusicTrack();

        mainMenuManager.OnNight20MusicEasterEggActivated.AddListener(OnNight20MusicEasterEggActivated);
    }

    /// <summary>
    /// Changes intensity without restarting the track.
    /// </summary>
    private void OnNight20MusicEasterEggActivated()
    {
        audioManager.SetMusicIntensity(MusicIntensity.FinalDay);
    }

    public override void Disable()
    {
        if(mainMenuManager == null) return;

        mainMenuManager.OnRunStarted.RemoveListener(OnRunStarted);
    }
    private void OnRunStarted()
    {
        audioManager.SetMusicIntensity(MusicIntensity.None);
    }
}
