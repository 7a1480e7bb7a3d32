// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): parts of a GameObject; the lifecycle state lives here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, onEnabled;

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool include_inactive = false) => go.GetComponentInChildren<T>(include_inactive);
        public T[] GetComponentsInChildren<T>(bool include_inactive = false) => go.GetComponentsInChildren<T>(include_inactive);
        public void GetComponentsInChildren<T>(bool include_inactive, List<T> result) => go.GetComponentsInChildren(include_inactive, result);
        public T GetComponentInParent<T>(bool include_inactive = false) => go.GetComponentInParent<T>(include_inactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

        internal virtual bool EnabledSelf => true;

        // Awake once the object is first active, then OnEnable/OnDisable to follow "active in hierarchy and enabled".
        internal void SyncState()
        {
            if (dead || asset || go == null || Engine.buildDepth > 0) return;
            LifeInfo info = LifeInfo.Get(GetType());
            if (!awoken)
            {
                if (!go.activeH) return;
                awoken = true;
                Engine.Call(this, info.Awake);
                if (dead) return;
            }
            bool on = go.activeH && EnabledSelf;
            if (on == onEnabled) return;
            onEnabled = on;
            Engine.Call(this, on ? info.OnEnable : info.OnDisable);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled { get => enabledValue; set { if (enabledValue == value) return; enabledValue = value; SyncState(); } }
        public bool isActiveAndEnabled => onEnabled && !dead;
        internal override bool EnabledSelf => enabledValue;
    }
}
