/*
 * When applied, also sets the sheet flag HasArmsCache.
 */
using UnityEngine;

public class MythicBanditRelic : MythicRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.HasArmsCache = true;
    }
}
