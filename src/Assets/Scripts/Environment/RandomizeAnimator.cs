/*
 * With a chance of ActivationChance on wake, swaps the Animator's controller for one picked at
 * random from AlternateAnimationControllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomizeAnimator : MonoBehaviour
{
    public List<AnimatorOverrideController> AlternateAnimationControllers = new List<AnimatorOverrideController>();

    public Animator Animator;

    public float ActivationChance = 0.1f;
    
    void Awake()
    {
        // Random.value lies in 0 to 1, so 0.1 swaps roughly one time in ten.
        if (Random.value > ActivationChance)
            return;

        Animator.runtimeAnimatorController = AlternateAnimationControllers[Random.Range(0, AlternateAnimationControllers.Count)];
    }
}
