/*
 * Runs screen transitions in pairs of BeginOrProgressTransition calls. The first call picks a
 * transitioner and plays it out; the second plays the same one back in and clears it. Whether a
 * transition is out follows from currentTransitioner being set, and a flag rejects new calls while
 * one is playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Not an accurate name anymore, is the transitioner manager.
/// </summary>
public class TransitionManager : Manager
{
    public List<Transitioner> PossibleTransitioners;
    public Transitioner TestTransitioner;
    bool transitionIsOut => currentTransitioner != null;
    bool transitionIsInProgress = false;
    Transitioner currentTransitioner;

    public void ExecuteTransitionIn()
    {
        currentTransitioner.TransitionInWithoutChangingScene();
        transitionIsInProgress = true;
    }

    public void ExecuteTransitionOut()
    {
        currentTransitioner.TransitionOutWithoutChangingScene();
        transitionIsInProgress = true;
    }

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < PossibleTransitioners.Count; i++)
        {
            PossibleTransitioners[i].gameObject.SetActive(false);
        }
    }

    public void BeginOrProgressTransition(UnityAction on_complete = null)
    {
        if (transitionIsInProgress)
        {
            Debug.LogError("Trying to begin transition when another transition is in progress");
            return;
        }

        if (transitionIsOut)
        {
            ExecuteTransitionIn();
            // This listener is added before the ones below, so currentTransitioner is already null
            // when on_complete runs, and a call made from there starts a fresh out-transition.
            currentTransitioner.OnNextTransitionComplete.AddListener(() => { currentTransitioner = null; });
        }
        else
        {
            ChooseRandomTransitioner();
            ExecuteTransitionOut();
        }

        // Flag it completed before running the specified on_complete
        // in case the caller has code that initiates another transition
        currentTransitioner.OnNextTransitionComplete.AddListener(() => { transitionIsInProgress = false; });

        if (on_complete != null)
        {
            currentTransitioner.OnNextTransitionComplete.AddListener(on_complete);
        }
    }

    void ChooseRandomTransitioner()
    {
        // Choose a transitioner, and disable all the not chosen ones
        if (TestTransitioner != null)
        {
            currentTransitioner = TestTransitioner;
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so the index is 0 to Count-1; an
            // empty list makes the indexing throw.
            currentTransitioner = PossibleTransitioners[UnityEngine.Random.Range(0, PossibleTransitioners.Count)];
        }

        // If TestTransitioner is not in the list, every listed transitioner is deactivated and its
        // own active state is left unchanged.
        for (int i = 0; i < PossibleTransitioners.Count; i++)
        {
            Transitioner transitioner = PossibleTransitioners[i];
            transitioner.gameObject.SetActive(transitioner == currentTransitioner);
        }
    }
}
