using System;
using System.IO;
using UnityEngine.Events;
using Xunit;

[Collection("Engine")]
public class SaveManagerTests
{
    [Fact]
    public void SettingsAndProgressSurviveAFreshLoadAndResetDataClearsProgress()
    {
        string data_dir = Path.Combine(Path.GetTempPath(), "talented-save-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("TALENTED_DATA_DIR", data_dir);
        SaveManager.LoadSaveDataAndDeviceSettings();

        bool slow_mode_changed = false;
        UnityAction on_slow_mode_changed = () => slow_mode_changed = true;
        SaveManager.OnSlowModeChanged.AddListener(on_slow_mode_changed);
        SaveManager.SetSlowModeEnabled(true);
        SaveManager.OnSlowModeChanged.RemoveListener(on_slow_mode_changed);
        Assert.True(slow_mode_changed);

        SaveManager.SetMusicVolume(0.25f);
        SaveManager.SetHighestMasteryLevelUnlocked(3);
        Assert.Equal(3, SaveManager.SetPreviouslySelectedMasteryLevel(7));
        SaveManager.SetPreviouslySelectedWorldReference("BuildABeastFactory");
        SaveManager.GetClassData("WizardClass").SetExperience(40);
        Assert.Same(SaveManager.GetClassData("WizardClass"), SaveManager.GetClassData("Wizard"));
        SaveManager.AddHexDiscovery(new CosmosHex());
        SaveManager.AddHexDiscovery(new CosmosHex());

        SaveManager.LoadSaveDataAndDeviceSettings();

        Assert.True(File.Exists(Path.Combine(data_dir, "SaveData.json")));
        Assert.True(SaveManager.GetSlowModeEnabled());
        Assert.Equal(0.25f, SaveManager.GetMusicVolume());
        Assert.Equal(3, SaveManager.GetHighestMasteryLevelUnlocked());
        Assert.Equal(3, SaveManager.GetPreviouslySelectedMasteryLevel());
        Assert.Equal("BuildABeastFactory", SaveManager.GetPreviouslySelectedWorldReference());
        Assert.Equal(40, SaveManager.GetClassData("WizardClass").Experience);
        Assert.Equal(new[] { "CosmosHex" }, SaveManager.GetDiscoveredHexes());

        bool reset_raised = false;
        UnityAction on_reset = () => reset_raised = true;
        SaveManager.OnSaveDataReset.AddListener(on_reset);
        SaveManager.ResetData();
        SaveManager.OnSaveDataReset.RemoveListener(on_reset);
        SaveManager.LoadSaveDataAndDeviceSettings();

        Assert.True(reset_raised);
        Assert.False(SaveManager.GetSlowModeEnabled());
        Assert.Equal(0, SaveManager.GetHighestMasteryLevelUnlocked());
        Assert.Equal("DemonicConveyorBelt", SaveManager.GetPreviouslySelectedWorldReference());
        Assert.Equal(0, SaveManager.GetClassData("WizardClass").Experience);
        Assert.Empty(SaveManager.GetDiscoveredHexes());
        // Device settings (volume, resolution, keys) belong to the machine, not the save
        Assert.Equal(0.25f, SaveManager.GetMusicVolume());
    }
}
