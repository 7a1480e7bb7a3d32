using UnityEngine;

// The Splashscreen scene (build index 1): what its scene file would hold.
public static class SplashscreenScene
{
    public static void Setup()
    {
        new GameObject("Splashscreen").AddComponent<SplashscreenHandler>();
    }
}
