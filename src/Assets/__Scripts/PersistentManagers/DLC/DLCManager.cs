/*
 * Detects which DLC Steam reports as installed. Update retries each frame until Steam is
 * initialised, then checks each DLC type once and caches the installed ones, with no further
 * checks that session.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class DLCManager : PersistentManager
{
    public bool DLCInitialised;
    private List<DLCType> activeDLCTypes = new();

    private static Dictionary<DLCType, uint> DLCAppIDs = new()
    {
        { DLCType.WaveOfShadows, 0 },
        { DLCType.SupporterPack, 0 },
    };

    protected override void Update()
    {
        base.Update();

        if (DLCInitialised)
            return;

        DLCInitialised = TryInitialiseDLC();
    }

    private bool TryInitialiseDLC()
    {
        if (!SteamManager.Initialized)
            return false;

        // Walks the enum values below the Count sentinel; each one needs an entry in DLCAppIDs, or
        // the lookup throws.
        for (int i = 0; i < (int)DLCType.Count; i++)
        {
            DLCType dlc_type = (DLCType)i;
            AppId_t app_id = new AppId_t(DLCAppIDs[dlc_type]);
            bool is_installed = SteamApps.BIsDlcInstalled(app_id);
            if (is_installed)
                activeDLCTypes.Add(dlc_type);
        }

        return true;
    }

    public bool DLCIsActive(DLCType dlc_type)
    {
        return activeDLCTypes.Contains(dlc_type);
    }
}
