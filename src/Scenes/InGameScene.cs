using UnityEngine;

// The InGame scene (build index 3): what its scene file would hold.
public static class InGameScene
{
    public static void Setup()
    {
    }
}
