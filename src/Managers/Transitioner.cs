using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A screen cover that TransitionManager fades in (out of the scene) and back out (into it); its CanvasGroup is the cover
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class Transitioner : MonoBehaviour
{
    public float Duration = 0.5f;

    /// <summary>
    /// Invoked once when the running transition ends, then cleared
    /// </summary>
    public UnityEvent OnNextTransitionComplete = new UnityEvent();

    public void TransitionOutWithoutChangingScene()
    {
        FadeTo(1f);
    }

    public void TransitionInWithoutChangingScene()
    {
        FadeTo(0f);
    }

    private void FadeTo(float alpha)
    {
        GetComponent<CanvasGroup>().DOFade(alpha, Duration).SetUpdate(true).onComplete = OnTransitionComplete;
    }

    private void OnTransitionComplete()
    {
        UnityEvent on_complete = OnNextTransitionComplete;
        OnNextTransitionComplete = new UnityEvent();
        on_complete.Invoke();
    }
}
