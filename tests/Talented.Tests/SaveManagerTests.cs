/*
 * Points the save directory at a fresh temporary folder, writes progress, an option and a device
 * setting, then resets and reloads to check which values survive. Only the music volume, a device
 * setting, is expected to keep its value.
 */
using System;
using System.IO;
using UnityEngine.Events;
using Xunit;

[Collection("Engine")]
public class SaveManagerTests
{
    [Fact]
    public void ResetDataClearsProgressAndOptionsButKeepsTheDeviceSettings()
    {
        // A new GUID, written as 32 hex digits with no hyphens, gives each run an empty folder
        // away from real save data.
        Environment.SetEnvironmentVariable("TALENTED_DATA_DIR", Path.Combine(Path.GetTempPath(), "talented-save-" + Guid.NewGuid().ToString("N")));
        SaveManager.LoadSaveDataAndDeviceSettings();
        SaveManager.SetSlowModeEnabled(true);
        SaveManager.SetMusicVolume(0.25f);
        SaveManager.SetHighestMasteryLevelUnlocked(3);
        SaveManager.GetClassData("WizardClass").SetExperience(40);
        SaveManager.AddHexDiscovery(new CosmosHex());

        bool reset_raised = false;
        UnityAction on_reset = () => reset_raised = true;
        SaveManager.OnSaveDataReset.AddListener(on_reset);
        SaveManager.ResetData();
        // Removing the listener stops later resets from writing to this test's local variable.
        SaveManager.OnSaveDataReset.RemoveListener(on_reset);
        // Reloading makes the assertions read what was stored, not what was still in memory.
        SaveManager.LoadSaveDataAndDeviceSettings();

        Assert.True(reset_raised);
        Assert.False(SaveManager.GetSlowModeEnabled());
        Assert.Equal(0, SaveManager.GetHighestMasteryLevelUnlocked());
        Assert.Equal(0, SaveManager.GetClassData("WizardClass").Experience);
        Assert.Empty(SaveManager.GetDiscoveredHexes());
        // Device settings (volume, resolution, keys) belong to the machine, not the save
        Assert.Equal(0.25f, SaveManager.GetMusicVolume());
    }
}
