using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Does what a scene file's serialized data does in Unity: the scene is built as an asset (so no Awake runs before its
// references are set), each serialized field of the game's components that the scene sets up leaves empty is filled
// as Unity's serializer would (strings, lists, arrays and events never null; object references with plain objects
// named after their fields, or the one object of that type in the scene), then the scene is made live.
public static class SceneBuilder
{
    private const int FILL_DEPTH = 3;
    private static readonly Dictionary<Type, Type> concreteTypes = new Dictionary<Type, Type>
    {
        { typeof(Graphic), typeof(Image) }, { typeof(MaskableGraphic), typeof(Image) }, { typeof(TMP_Text), typeof(TextMeshProUGUI) },
        { typeof(Selectable), typeof(Button) }, { typeof(Collider2D), typeof(CircleCollider2D) }, { typeof(Renderer), typeof(SpriteRenderer) },
    };
    private static readonly HashSet<(object, string)> leftEmpty = new HashSet<(object, string)>();

    // A reference that the scene leaves unassigned (Unity keeps it null)
    public static void LeaveEmpty(Component component, string field_name) => leftEmpty.Add((component, field_name));

    public static GameObject Build(string name, Action<GameObject> build)
    {
        GameObject live = UnityEngine.Object.Instantiate(Prefab(name, build));
        live.name = name;
        return live;
    }

    // fill_depth -1: only plain values (strings, lists, events, serializable classes), object references left null as in a prefab
    public static GameObject Prefab(string name, Action<GameObject> build, int fill_depth = FILL_DEPTH)
    {
        return Engine.Prefab(name, root =>
        {
            build(root);
            foreach (Component component in root.GetComponentsInChildren<Component>(true))
            {
                Fill(root, component, fill_depth);
            }
        });
    }

    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return (T)Add(parent, name, typeof(T));
    }

    private static Component Add(GameObject parent, string name, Type type)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        if (parent.transform is RectTransform || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(type)) child.AddComponent<RectTransform>();
        return type == typeof(Transform) ? child.transform : child.AddComponent(type);
    }

    // A talent's or ability's tooltip lists its status effects and extra info in panels of its own
    public static List<AdditionalInfoTooltipPanel> StatusEffectPanels(Component tooltip)
    {
        return Enumerable.Range(0, 4).Select(i => Add<AdditionalInfoTooltipPanel>(tooltip.gameObject, "StatusEffectPanel" + i)).ToList();
    }

    public static void Fill(GameObject root, object target, int depth)
    {
        for (Type type = target.GetType(); type != null && type.Assembly == typeof(SceneBuilder).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField))) || leftEmpty.Contains((target, field.Name))) continue;
                object value = field.GetValue(target);
                if (value is UnityEngine.Object unity_object ? unity_object != null : value != null) continue;
                value = CreateValue(root, target as Component, field.FieldType, field.Name, depth);
                if (value != null) field.SetValue(target, value);
            }
        }
    }

    private static object CreateValue(GameObject root, Component owner, Type type, string name, int depth)
    {
        if (type == typeof(string)) return "";
        if (depth < 0 && typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (typeof(UnityEventBase).IsAssignableFrom(type)) return type.IsAbstract ? null : Activator.CreateInstance(type);
        if (type == typeof(GameObject)) return owner == null ? null : Add(owner.gameObject, name, typeof(Transform)).gameObject;
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (concreteTypes.TryGetValue(type, out Type concrete)) type = concrete;
            if (type.IsAbstract || owner == null || depth <= 0) return null;
            if (type.Assembly == typeof(SceneBuilder).Assembly)
            {
                Component[] existing = root.GetComponentsInChildren<Component>(true).Where(type.IsInstanceOfType).ToArray();
                if (existing.Length == 1) return existing[0];
            }
            Component created = Add(owner.gameObject, name, type);
            foreach (Component component in created.GetComponents<Component>()) Fill(root, component, depth - 1);
            return created;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : ScriptableObject.CreateInstance(type);
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) || (type.IsClass && type.IsDefined(typeof(SerializableAttribute))))
        {
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            object created = Activator.CreateInstance(type);
            if (created is UnityEngine.Object asset) asset.name = name;
            return created;
        }
        return null;
    }
}
