/*
 * Base for audio handlers that hook game events to sound playback on Enable and unhook them on
 * Disable, plus state handlers that group them. Every handler fetches the audio and game-flow
 * managers in its constructor. A state handler builds its children once, at construction, and
 * forwards Enable and Disable to each child in list order. The in-game and main-menu variants
 * differ only in which children they create.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class AudioHandler
{
    protected AudioManager audioManager;
    protected GameFlowManager gameflowManager;

    public abstract void Enable();
    public abstract void Disable();

    public AudioHandler()
    {
        audioManager = Manager.Get<AudioManager>();
        gameflowManager = Manager.Get<GameFlowManager>();
    }
}
public abstract class GameStateAudioHandler : AudioHandler
{
    public abstract List<AudioHandler> AudioHanldersToEnable { get; }

    private List<AudioHandler> audioHandlers = new List<AudioHandler>();

    public GameStateAudioHandler()
    {
        // The overriding getter runs from the base constructor, before any derived constructor
        // body. The getters shown use no instance fields, so this works, and each call creates
        // fresh child handlers.
        audioHandlers = AudioHanldersToEnable;
    }
    public override void Enable()
    {
        for(int i = 0; i < audioHandlers.Count; i++)
        {
            audioHandlers[i].Enable();
        }
    }
    public override void Disable()
    {
        for(int i = 0; i < audioHandlers.Count; i++)
        {
            audioHandlers[i].Disable();
        }
    }
}
public class InGameAudioHandler : GameStateAudioHandler
{
    public override List<AudioHandler> AudioHanldersToEnable
    {
        get
        {
            List<AudioHandler> audioHandlers = new List<AudioHandler>();
            audioHandlers.Add(new InGameMusicHandler());
            audioHandlers.Add(new PlayerUnitCombatAudioHandler());
            audioHandlers.Add(new ProjectileAudioHandler());
            audioHandlers.Add(new UIAudioHandler());
            audioHandlers.Add(new LootAudioHandler());
            audioHandlers.Add(new EnvironmentAudioHandler());

            return audioHandlers;
        }
    }
}
public class MainMenuAudioHandler : GameStateAudioHandler
{
    public override List<AudioHandler> AudioHanldersToEnable
    {
        get
        {
            List<AudioHandler> audioHandlers = new List<AudioHandler>();
            audioHandlers.Add(new UIAudioHandler());
            audioHandlers.Add(new MainMenuMusicHandler());

            return audioHandlers;
        }
    }
}
