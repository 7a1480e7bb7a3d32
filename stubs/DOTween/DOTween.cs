// Stand-in for DG.Tweening.DOTween (DOTween): creates tweens and advances them each frame by the loop's game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static bool hooked;

        public static Sequence Sequence() => Add(new Sequence(), null);

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(new TweenerCore<float, float, FloatOptions>(), null, duration, () => { float start = getter(); return p => setter(start + (endValue - start) * p); });

        /// <summary>
        /// Does nothing in this stub, unlike DOTween, which raises its tween and sequence pool
        /// capacities to these values.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        internal static T Make<T>(T tween, UnityEngine.Object target, float duration, Func<Action<float>> setup) where T : Tweener
        {
            tween.setup = setup;
            tween.duration = duration;
            return Add(tween, target);
        }

        internal static T Add<T>(T tween, UnityEngine.Object target) where T : Tween
        {
            if (!hooked) { hooked = true; Engine.FrameHooks += Update; }
            tween.target = target;
            active.Add(tween);
            return tween;
        }

        private static void Update()
        {
            foreach (Tween tween in active.ToArray())
            {
                if (tween.killed || tween.parent != null) continue;
                try { tween.Goto(tween.elapsed + (tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * tween.timeScale); }
                catch (Exception e) { Debug.LogWarning("DOTween: a tween's target failed and the tween was killed: " + e); tween.Kill(false); }
            }
            active.RemoveAll(t => t.killed || t.parent != null);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InCubic: return p * p * p;
                case Ease.InOutExpo:
                    if (p <= 0f || p >= 1f) return p;
                    return p < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * p - 10) : 1f - 0.5f * (float)Math.Pow(2, 10 - 20 * p);
                // Every ease not listed above falls back to OutQuad in this stub, unlike DOTween,
                // which gives each Ease its own curve.
                default: return p * (2f - p);
            }
        }
    }
}
