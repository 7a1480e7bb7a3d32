using UnityEngine;

// The Bootloader scene (build index 0): what its scene file would hold.
public static class BootloaderScene
{
    public static void Setup()
    {
        new GameObject("Bootloader").AddComponent<BootloaderHandler>();
    }
}
