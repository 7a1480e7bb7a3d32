/*
 * Panel whose fade time and default visibility come from inspector fields; with AutoHide set,
 * Awake queues a 1f timed event and hides the panel when it ends.
 */
using UnityEngine;

public class SlowFadePanel : Panel
{
    public float FadeTime = 1f;

    public bool IsShownByDefault;

    public bool AutoHide;

    protected override float fadeTime => FadeTime;

    public override bool ShownByDefault => IsShownByDefault;

    protected override void Awake()
    {
        base.Awake();

        if (AutoHide)
        {
            Manager.Get<GameEventsManager>().AddTimedEvent(1f).OnTimedEventEnded.AddListener((TimedEvent timed_event) =>
            {
                Hide();
            });
        }
        
    }
}
