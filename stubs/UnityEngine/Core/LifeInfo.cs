// Stand-in helper for the Unity engine's message calls: finds lifecycle methods by name (private ones too), walking base classes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifeInfo
    {
        const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, LifeInfo> cache = new Dictionary<Type, LifeInfo>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;

        public static LifeInfo Get(Type t)
        {
            if (cache.TryGetValue(t, out LifeInfo info)) return info;
            info = new LifeInfo
            {
                Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                LateUpdate = Find(t, "LateUpdate"), FixedUpdate = Find(t, "FixedUpdate"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
            };
            cache[t] = info;
            return info;
        }

        static MethodInfo Find(Type t, string name)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(FLAGS))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        public static MethodInfo FindMessage(Type t, string name)
        {
            if (messages.TryGetValue((t, name), out MethodInfo found)) return found;
            for (Type b = t; b != null && found == null; b = b.BaseType)
                foreach (MethodInfo m in b.GetMethods(FLAGS))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            return messages[(t, name)] = found;
        }
    }
}
