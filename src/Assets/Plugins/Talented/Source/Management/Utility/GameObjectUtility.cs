/*
 * Builds simple visuals from Unity primitives: lines as stretched cubes, nodes as spheres or other
 * primitives, an expanding nova and a bounds box. Each helper removes the primitive's collider so
 * the visual takes no part in physics. Each also colours the renderer's material, switching the
 * Standard shader to fade mode when alpha is below 1 so the transparency shows.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectUtility
{
    private const float NODE_SIZE = 0.15f;

    public static void DestroyAllGameObjects(List<GameObject> gameObjects)
    {
        // Every object is destroyed and the list is then cleared, so the caller's list keeps no
        // references to destroyed objects.
        foreach(var gameObject in gameObjects.ToArray())
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        gameObjects.Clear();
    }

    public static GameObject CreateLineBetweenPoints(Vector3 a, Vector3 b, Color color, float thickness = 0.05f)
    {
        var obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
        UpdateLineBetweenPoints(obj, a, b, thickness);
        UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
        SetMaterialColor(obj, color);
        return obj;
    }

    public static void UpdateLineBetweenPoints(GameObject line, Vector3 a, Vector3 b, float thickness = 0.05f)
    {
        // The cube is centred between the points and turned to face a, so its local z axis lies
        // along the segment; a z scale equal to the distance makes the unit cube span from a to b.
        // For a=(0,0,0) and b=(0,0,4), the centre is (0,0,2) and the z scale is 4.
        line.transform.position = (a + b) / 2f;
        line.transform.LookAt(a);
        line.transform.localScale = new Vector3(thickness, thickness, Vector3.Distance(a, b));
    }

    public static GameObject CreateNode(Vector3 position, Color color, float size = NODE_SIZE, PrimitiveType node_type = PrimitiveType.Sphere)
    {
        var obj = GameObject.CreatePrimitive(node_type);
        obj.transform.position = position;
        obj.transform.localScale = size * Vector3.one;
        UnityEngine.Object.Destroy(obj.GetComponent<Collider>());


        Material material = obj.GetComponent<Renderer>().material;
        if (color.a < 1f)
        {
            StandardShaderUtility.ChangeRenderMode(material, StandardShaderUtility.BlendMode.Fade);
        }

        material.color = color;

        return obj;
    }

    public static GameObject CreateNova(Vector3 position, Color color, float size)
    {
        // The nova starts at size 0 and its uniform scale is tweened with DOTween up to size over
        // 0.25. It destroys itself when the tween completes.
        var nova = CreateNode(position, color, 0);
        nova.transform.DOScale(size, 0.25f).onComplete += () =>
        {
            UnityEngine.Object.Destroy(nova);
        };

        return nova;
    }

    public static GameObject CreateDebugBounds(Bounds bound, Color color)
    {
        var debug_bound = GameObject.CreatePrimitive(PrimitiveType.Cube);
        debug_bound.transform.localScale = bound.size;
        debug_bound.transform.position = bound.center;
        UnityEngine.Object.Destroy(debug_bound.GetComponent<Collider>());

        debug_bound.GetComponent<Renderer>().material.color = color;

        return debug_bound;
    }


    private static void SetMaterialColor(GameObject obj, Color color)
    {
        var line_material = obj.GetComponent<Renderer>().material;
        if (color.a < 1f)
        {
            StandardShaderUtility.ChangeRenderMode(line_material, StandardShaderUtility.BlendMode.Fade);
        }

        line_material.color = color;
    }
}
