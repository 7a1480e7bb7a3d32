// Stand-in for DG.Tweening Tween, Tweener, TweenerCore and Sequence (DOTween): tweens advanced by DOTween's frame hook.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    /// <summary>
    /// Empty here; DOTween's FloatOptions carries a snapping flag.
    /// </summary>
    public struct FloatOptions { }
    /// <summary>
    /// Only four of the many ease types DOTween defines.
    /// </summary>
    public enum Ease { Linear, OutQuad, InCubic, InOutExpo }
    /// <summary>
    /// DOTween also has WorldAxisAdd, between FastBeyond360 and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onKill;
        public float timeScale = 1f;
        internal UnityEngine.Object target;
        internal Sequence parent;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, killed, started, completed;

        internal virtual void Startup() { }
        internal abstract void Apply(float progress);

        // Moves the tween to the given time of its own; completes (and, outside a sequence, kills) it at the end.
        internal void Goto(float time)
        {
            if (killed) return;
            if (!ReferenceEquals(target, null) && target == null) { (parent ?? this).Kill(false); return; }
            if (!started) { started = true; Startup(); }
            elapsed = Math.Max(0f, Math.Min(time, duration));
            Apply(duration > 0f ? DOTween.Evaluate(ease, elapsed / duration) : 1f);
            if (killed || completed || elapsed < duration) return;
            completed = true;
            DOTween.Fire(onComplete);
            if (parent == null) Kill(false);
        }

        internal virtual void Kill(bool complete)
        {
            if (killed) return;
            if (complete && !completed) Goto(float.MaxValue);
            if (killed) return;
            killed = true;
            if (parent == null) DOTween.Fire(onKill);
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> setup;
        private Action<float> setter;

        internal override void Startup() => setter = setup();
        internal override void Apply(float progress) => setter(progress);
    }

    /// <summary>
    /// Adds nothing to Tweener here; DOTween's TweenerCore holds the getter, setter and start and
    /// end values.
    /// </summary>
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(Tween tween)
        {
            if (tween == null || tween.killed || tween.parent != null || tween.started) return;
            tween.parent = this;
            children.Add(new KeyValuePair<float, Tween>(duration, tween));
            duration += tween.duration;
        }

        internal override void Apply(float progress)
        {
            float time = progress * duration;
            foreach (KeyValuePair<float, Tween> child in children.ToArray())
                if (time >= child.Key && !killed) child.Value.Goto(progress >= 1f ? float.MaxValue : time - child.Key);
        }

        internal override void Kill(bool complete)
        {
            base.Kill(complete);
            foreach (KeyValuePair<float, Tween> child in children) child.Value.killed = true;
        }
    }
}
