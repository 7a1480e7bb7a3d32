/*
 * Picks a random point inside a box, drawing each axis separately between its min and max with
 * UnityEngine.Random.
 */
using UnityEngine;

public static class VectorUtility
{
    public static Vector3 GetRandomPointInBounds(Bounds bounds)
    {
        return new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), Random.Range(bounds.min.z, bounds.max.z));
    }
}
