// Stand-in-only: the Unity player loop (Unity engine). The host drives it with Frame/RunSeconds; prefabs are built with Prefab.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FRAME_LENGTH = 1f / 60f;
        public static event Action<float> FixedStepHooks;
        public static event Action FrameHooks;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Component> liveComponents = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(double time, Object obj)> delayedDestroys = new List<(double, Object)>();
        internal static int buildDepth;
        static int assetDepth;
        internal static bool inFrame, pastEndOfFrame;
        internal static bool AssetMode => assetDepth > 0;

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            assetDepth++;
            try { var root = new GameObject(name); build?.Invoke(root); return root; }
            finally { assetDepth--; }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FRAME_LENGTH - 1E-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            pastEndOfFrame = false;
            try
            {
                Time.frameCount++;
                // Every frame lasts exactly FRAME_LENGTH of unscaled time here; Unity measures the
                // real time between frames.
                Time.udt = FRAME_LENGTH;
                Time.unscaledD += FRAME_LENGTH;
                Time.dt = FRAME_LENGTH * Time.timeScale;
                Time.timeD += Time.dt;
                Input.BeginFrame();
                Component[] all = liveComponents.ToArray();
                foreach (Component c in all) EnsureStarted(c);
                // No cap applies to the number of fixed steps in one frame here; Unity stops
                // catching up at Time.maximumDeltaTime.
                while (Time.fixedDeltaTime > 0f && Time.fixedD + Time.fixedDeltaTime <= Time.timeD + 1E-7)
                {
                    Time.fixedD += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        foreach (Component c in liveComponents.ToArray()) Tick(c, LifeInfo.Get(c.GetType()).FixedUpdate);
                        try { FixedStepHooks?.Invoke(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                    }
                    finally { Time.inFixedStep = false; }
                }
                foreach (Component c in liveComponents.ToArray()) Tick(c, LifeInfo.Get(c.GetType()).Update);
                Coroutine.RunAll(false);
                try { FrameHooks?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
                foreach (Component c in liveComponents.ToArray()) Tick(c, LifeInfo.Get(c.GetType()).LateUpdate);
                pastEndOfFrame = true;
                Coroutine.RunAll(true);
                // Destruction is carried out after the end-of-frame coroutines here; Unity
                // destroys objects after the update loop and before rendering, so ahead of
                // WaitForEndOfFrame.
                for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                    if (delayedDestroys[i].time <= Time.timeD + 1E-9) { destroyQueue.Add(delayedDestroys[i].obj); delayedDestroys.RemoveAt(i); }
                while (destroyQueue.Count > 0)
                {
                    Object[] batch = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (Object o in batch) DestroyNow(o);
                }
                Compact();
                SceneManager.RunPending();
            }
            finally { inFrame = false; }
        }

        static void EnsureStarted(Component c)
        {
            if (c.started || c.dead || !c.onEnabled) return;
            c.started = true;
            Call(c, LifeInfo.Get(c.GetType()).Start);
        }

        static void Tick(Component c, MethodInfo m)
        {
            if (m == null || c.dead || !c.onEnabled) return;
            EnsureStarted(c);
            if (!c.dead && c.onEnabled) Call(c, m);
        }

        // Calls a message method as Unity does: an exception is printed and the loop carries on; an IEnumerator result becomes a coroutine.
        internal static void Call(Object target, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj.dead) return;
            if (obj.asset && !AssetMode) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (t > 0f) delayedDestroys.Add((Time.timeD + t, obj));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.dead) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Gather(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                        if (c.onEnabled) { c.onEnabled = false; Call(c, LifeInfo.Get(c.GetType()).OnDisable); }
                    }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken && !c.dead) Call(c, LifeInfo.Get(c.GetType()).OnDestroy);
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                foreach (GameObject g in tree) { g.dead = true; g.activeH = false; foreach (Component c in g.components) c.dead = true; }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.onEnabled) { c.onEnabled = false; Call(c, LifeInfo.Get(c.GetType()).OnDisable); }
                if (c.awoken) Call(c, LifeInfo.Get(c.GetType()).OnDestroy);
                c.dead = true;
                c.go?.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) { Call(obj, LifeInfo.Get(obj.GetType()).OnDisable); Call(obj, LifeInfo.Get(obj.GetType()).OnDestroy); }
                obj.dead = true;
            }
        }

        static void Gather(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Gather(child.gameObject, into);
        }

        internal static void Compact()
        {
            liveObjects.RemoveAll(g => g.dead);
            liveComponents.RemoveAll(c => c.dead);
        }

        // What Unity does when the player quits: every object is destroyed (OnDisable, OnDestroy)
        public static void Shutdown()
        {
            // OnApplicationQuit is not sent here; Unity sends it to game objects before destroying
            // them on quit.
            foreach (GameObject go in liveObjects.ToArray()) if (!go.dead && go.transform.parentT == null) DestroyNow(go);
            Compact();
        }

        public static void Reset()
        {
            Shutdown();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            Coroutine.running.Clear();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            QuitRequested = false;
            inFrame = pastEndOfFrame = false;
        }
    }
}
