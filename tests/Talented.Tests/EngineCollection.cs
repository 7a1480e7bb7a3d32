using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game keeps global state (the loop, scenes, saves), so its tests run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

// Starts the game as the host does, with its save files in a fresh temporary folder.
public static class TestGame
{
    public static void Start()
    {
        string data_dir = Path.Combine(Path.GetTempPath(), "talented-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("TALENTED_DATA_DIR", data_dir);
        SaveManager.LoadSaveDataAndDeviceSettings();
        Engine.Reset();
        SceneManager.SetBuildList(BuildScenes.List);
        SceneManager.LoadScene(0);
    }
}
