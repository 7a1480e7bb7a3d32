/*
 * Extension helpers for GameObjects and components: GetComponentsInChildrenRecursively walks
 * descendants through RunOnChildrenRecursive, and the other helpers stand alone.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

// Small extension helpers on Unity objects.
public static class Extension
{
    public static T GetOrAddComponent<T>(this GameObject game_object) where T : Component
    {
        T component = game_object.GetComponent<T>();
        // The ternary is used rather than ??, because Unity's != treats a destroyed component as
        // null and ?? does not.
        return component != null ? component : game_object.AddComponent<T>();
    }

    // Runs the action on every descendant, inactive ones too.
    public static void RunOnChildrenRecursive(this GameObject game_object, Action<GameObject> action)
    {
        // Depth-first: each child is handled before its own children, and the root itself is
        // skipped.
        foreach (Transform child in game_object.transform)
        {
            action(child.gameObject);
            child.gameObject.RunOnChildrenRecursive(action);
        }
    }

    /// <summary>
    /// Appends to result without clearing it; GetComponent gives at most one T per descendant, and
    /// the parent's own components are skipped.
    /// </summary>
    public static void GetComponentsInChildrenRecursively<T>(Transform parent, List<T> result) where T : Component
    {
        parent.gameObject.RunOnChildrenRecursive(child =>
        {
            T component = child.GetComponent<T>();
            if (component != null)
                result.Add(component);
        });
    }

    /// <summary>
    /// Throws InvalidCastException if the transform is not a RectTransform.
    /// </summary>
    public static RectTransform rectTransform(this Transform transform) => (RectTransform)transform;

    // Whether the rect's centre is on screen; screen_ratio is its position on the screen from (0, 0) to (1, 1).
    public static bool IsVisibleFrom(this RectTransform rect_transform, Camera camera, out Vector3 screen_ratio)
    {
        Vector2 screen_point = RectTransformUtility.WorldToScreenPoint(camera, rect_transform.position);
        // For example, a centre at pixel (960, 270) on a 1920×1080 screen gives (0.5, 0.25, 0),
        // which is on screen.
        screen_ratio = new Vector3(screen_point.x / Screen.width, screen_point.y / Screen.height, 0f);
        return screen_ratio.x >= 0f && screen_ratio.x <= 1f && screen_ratio.y >= 0f && screen_ratio.y <= 1f;
    }

    public static Tweener DOIntensity(this Light2D light, float end_value, float duration)
    {
        return DOTween.To(() => light.intensity, x => light.intensity = x, end_value, duration);
    }
}
