/*
 * Splits per-frame work into FastUpdate on every third frame and SlowUpdate on every fifth. Awake
 * picks a random start offset from 0 to 4, so instances created together don't all fire on the
 * same frame.
 */
using System;
using UnityEngine;

public abstract class TimedUpdateBehaviour : MonoBehaviour
{
    private const int FAST_UPDATE_FRAMES = 3;
    private const int SLOW_UPDATE_FRAMES = 5;
    private int frameCount;

    protected virtual void Awake()
    {
        frameCount = UnityEngine.Random.Range(0, 5);
    }

    protected virtual void Update()
    {
        frameCount++;
        if (frameCount % 3 == 0)
        {
            FastUpdate();
        }
        if (frameCount % 5 == 0)
        {
            SlowUpdate();
        }
    }

    protected virtual void FastUpdate() { }

    protected virtual void SlowUpdate() { }
}
