using UnityEngine;

// The MainMenu scene (build index 2): what its scene file would hold.
public static class MainMenuScene
{
    public static void Setup()
    {
    }
}
