/*
 * Animates a set of fish with DOTween: each fish waits until its next start time, then tweens in
 * local space to a random x and a y near its starting height, flipping to face the move and
 * setting its Moving animator flag while travelling. FishTransforms and FishAnimators are matched
 * by index. The per-fish arrays are sized from FishTransforms.Count in Awake, so fish added later
 * are not covered.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class FishMover : MonoBehaviour
{
    public List<Transform> FishTransforms = new List<Transform>() ;
    public List<Animator> FishAnimators = new List<Animator>() ;
    public float MinimumXPos = -0.4f;
    public float MaximumXPos = 0.4f;
    public float MinimumYOffset = -0.4f;
    public float MaximumYOffset = 0.4f;
    public float MinimumYPos = -0.4f;
    public float MaximumYPos = 0.4f;
    public float MinimumPause = 0.25f;
    public float MaximumPause = 2f;
    public float Speed = 1f;

    private float[] nextTweenTimes;
    private Tween[] fishTweens;
    private float[] baseYPositions;

    const string FISH_MOVEMENT_PARAM = "Moving";

    private void Awake()
    {
        fishTweens = new Tween[FishTransforms.Count];
        nextTweenTimes = new float[FishTransforms.Count];
        baseYPositions = new float[FishTransforms.Count];
        for (int i = 0; i < baseYPositions.Length; i++)
        {
            // Each fish's starting height becomes the centre of its random vertical range.
            baseYPositions[i] = FishTransforms[i].localPosition.y;
        }
    }

    private void Update()
    {
        for (int i = 0; i < FishTransforms.Count; i++)
        {
            // A new move starts only after the pause has ended and the previous tween has cleared
            // itself in its completion callback.
            if (Time.time < nextTweenTimes[i])
                continue;
            if (fishTweens[i] != null)
                continue;
            var transform = FishTransforms[i];
            FishAnimators[i].SetBool(FISH_MOVEMENT_PARAM, true);
            var destinationX = Random.Range(MinimumXPos, MaximumXPos);
            var destinationY = (baseYPositions[i] + Random.Range(MinimumYOffset, MaximumYOffset));
            var destination = new Vector3(destinationX, destinationY);
            var direction = destination - transform.localPosition;

            var sign = Mathf.Sign(direction.x);
            // Mirrors x to face the destination; Mathf.Sign returns 1 for zero, so a purely
            // vertical move faces positive x.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * sign, transform.localScale.y, transform.localScale.z);

            // Distance over Speed keeps speed constant: a 0.5-unit move at Speed 1 takes 0.5
            // seconds.
            var duration = Vector3.Magnitude(direction) / Speed;
            // A per-iteration copy, so the callback uses this fish's index rather than the shared
            // loop variable.
            var fish_index = i;
            var tween = transform.DOLocalMove(destination, duration);
            tween.onComplete += () => { 
                fishTweens[fish_index] = null; 
                // The pause is measured from when the move finishes.
                nextTweenTimes[fish_index] = Time.time + Random.Range(MinimumPause, MaximumPause); 
                FishAnimators[fish_index].SetBool(FISH_MOVEMENT_PARAM, false);
            };
            fishTweens[i] = tween;
        }
    }
}
