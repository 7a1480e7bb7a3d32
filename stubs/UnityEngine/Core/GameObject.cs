// Stand-in for UnityEngine.GameObject (Unity engine): a named, layered, activatable holder of components in a Transform hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfValue = true, activeH = true, keepOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.AssetMode;
            tr = new Transform();
            Attach(tr);
            if (!asset) Engine.liveObjects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Compares the strings only, so a tag that is not defined just gives false here; Unity
        /// reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeH && !dead;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            SetHierarchyActive(tr.parentT == null || tr.parentT.gameObject.activeH);
        }

        internal void SetHierarchyActive(bool parent_active)
        {
            bool now = activeSelfValue && parent_active;
            if (now == activeH) return;
            activeH = now;
            foreach (Component c in components.ToArray())
            {
                if (!now && c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.SyncState();
            }
            foreach (Transform child in tr.children.ToArray()) child.gameObject.SetHierarchyActive(activeH);
        }

        void Attach(Component c)
        {
            c.go = this;
            c.asset = asset;
            components.Add(c);
            if (!asset) Engine.liveComponents.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = AddComponentRaw(type);
            c.SyncState();
            return c;
        }
        internal Component AddComponentRaw(Type type)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            Attach(c);
            return c;
        }
        internal Transform ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(tr)) return tr;
            Transform old = tr, nt = (Transform)Activator.CreateInstance(type, true);
            nt.localPos = old.localPos; nt.localRot = old.localRot; nt.localScl = old.localScl;
            nt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = nt;
            nt.children.AddRange(old.children);
            foreach (Transform child in nt.children) child.parentT = nt;
            old.children.Clear();
            old.dead = true;
            components.Remove(old);
            tr = nt;
            Attach(nt);
            components.Remove(nt);
            components.Insert(0, nt);
            nt.SyncState();
            return nt;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var list = new List<T>(); foreach (Component c in components) if (c is T t) list.Add(t); return list.ToArray(); }
        public T GetComponentInChildren<T>(bool include_inactive = false)
        {
            if (!include_inactive && !activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in tr.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(include_inactive);
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool include_inactive = false) { var list = new List<T>(); GetComponentsInChildren(include_inactive, list); return list.ToArray(); }
        public void GetComponentsInChildren<T>(bool include_inactive, List<T> result) { result.Clear(); Collect(include_inactive, result); }
        void Collect<T>(bool include_inactive, List<T> result)
        {
            if (!include_inactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T t) result.Add(t);
            foreach (Transform child in tr.children) child.gameObject.Collect(include_inactive, result);
        }
        public T GetComponentInParent<T>(bool include_inactive = false)
        {
            for (Transform t = tr; t != null; t = t.parentT)
                if (include_inactive || t.gameObject.activeInHierarchy) { T found = t.gameObject.GetComponent<T>(); if (found != null) return found; }
            return default;
        }

        /// <summary>
        /// With no method of that name on any MonoBehaviour, this stub does nothing. Unity's
        /// default SendMessage requires a receiver and logs an error when none is found.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.dead) continue;
                MethodInfo m = LifeInfo.FindMessage(c.GetType(), methodName);
                if (m != null) Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.liveObjects)
            {
                if (go.dead || !go.activeInHierarchy) continue;
                if (!name.Contains("/") ? go.name == name : go.tr.Path() == name.TrimStart('/') || (!name.StartsWith("/") && go.tr.Path().EndsWith("/" + name))) return go;
            }
            return null;
        }
        /// <summary>
        /// Only makes an empty object named after the type. Unity's CreatePrimitive also adds a
        /// mesh filter, a mesh renderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }
}
