// Stand-in helper for Unity's Object.Instantiate (Unity engine): clones a hierarchy, copying serialized fields and remapping
// references inside the original onto their clones. Stand-in component types copy all their non-[NonSerialized] fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal enum Placement { Original, Local, Given }
        const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<Type> CORE = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(ScriptableObject) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> plainStruct = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, Transform parent, Placement placement, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.dead) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (source == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) so.Awaken();
                return copy;
            }
            GameObject root;
            Engine.buildDepth++;
            try
            {
                root = CreateCopy(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (!(pair.Key is Component from)) continue;
                    var to = (Component)pair.Value;
                    CopyFields(from, to, map);
                    if (from is Behaviour bf) ((Behaviour)to).enabledValue = bf.enabledValue;
                }
                root.name = source.name + "(Clone)";
                Transform st = source.transform, rt = root.transform;
                rt.SetParent(parent, false);
                if (placement == Placement.Original) { rt.position = st.position; rt.rotation = st.rotation; }
                else if (placement == Placement.Given) { rt.position = position; rt.rotation = rotation; }
            }
            finally { Engine.buildDepth--; }
            Awaken(root);
            return map[original];
        }

        static GameObject CreateCopy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfValue = go.activeH = source.activeSelfValue;
            map[source] = go;
            Transform st = source.transform;
            Transform t = go.ReplaceTransform(st.GetType());
            t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
            map[st] = t;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = go.AddComponentRaw(c.GetType());
            foreach (Transform child in st.children)
            {
                GameObject cc = CreateCopy(child.gameObject, map);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
                cc.activeH = cc.activeSelfValue && go.activeH;
            }
            return go;
        }

        static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) c.SyncState();
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !CORE.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(FLAGS))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, stub))
                        list.Add(f);
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t, bool stub)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Nested arrays and lists pass this check here, which Unity's serializer does not
            // support.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), stub);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], stub);
            if (t.IsValueType) return stub || t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool IsPlain(Type t)
        {
            if (plainStruct.TryGetValue(t, out bool plain)) return plain;
            plainStruct[t] = true;
            plain = true;
            foreach (FieldInfo f in t.GetFields(FLAGS)) plain &= f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && IsPlain(f.FieldType));
            return plainStruct[t] = plain;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone; Unity's serializer has no null for plain
            // serializable classes and gives the clone a new default instance instead.
            if (v == null) return null;
            if (v is Object o) return o.dead ? null : map.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object item in list) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            if (v is UnityEventBase e) return e.CloneWith(target => target is Object to && map.TryGetValue(to, out Object tc) ? tc : target);
            if (t.IsValueType)
            {
                if (IsPlain(t)) return v;
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in t.GetFields(FLAGS)) f.SetValue(boxed, CopyValue(f.GetValue(v), map, depth + 1));
                return boxed;
            }
            if (!Serializable(t, false)) return v;
            // The copy takes the value's runtime type; Unity serializes such a field by its
            // declared type, so a derived instance comes back as the base class.
            object copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
