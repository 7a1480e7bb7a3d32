// Stand-in for UnityEngine coroutines and yield instructions (Unity engine), scheduled by Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int resumeFrame;
        double resumeTime;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            c.Step();
            return c;
        }
        internal void Stop() { done = true; stack.Clear(); }

        void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        foreach (Coroutine c in running.ToArray()) if (!c.done && c.waitFor == this && c.resumeFrame <= Time.frameCount) c.Step();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                // Any other yielded value, such as an AsyncOperation, resumes the routine on the
                // next frame here; Unity waits until that operation is done.
                waitFor = current;
                resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds ws) resumeTime = Time.timeD + ws.seconds;
                else if (current is WaitForEndOfFrame && Engine.inFrame && !Engine.pastEndOfFrame) resumeFrame = Time.frameCount;
                return;
            }
        }

        bool Ready(bool end_of_frame)
        {
            if (end_of_frame != (waitFor is WaitForEndOfFrame) || Time.frameCount < resumeFrame) return false;
            if (waitFor is WaitForSeconds) return Time.timeD >= resumeTime - 1E-9;
            if (waitFor is Coroutine other) return other.done;
            return true;
        }

        // Resumes the coroutines whose wait is over; end_of_frame picks the WaitForEndOfFrame ones.
        internal static void RunAll(bool end_of_frame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(end_of_frame)) c.Step();
            }
            running.RemoveAll(c => c.done);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledD + waitTime;
                if (Time.unscaledD < until - 1E-9) return true;
                until = -1;
                return false;
            }
        }
    }

    /// <summary>
    /// Has no members here; Unity's AsyncOperation reports isDone and progress and raises
    /// completed.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
