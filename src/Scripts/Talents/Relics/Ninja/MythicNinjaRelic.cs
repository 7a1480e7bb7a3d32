/*
 * When applied, also sets the sheet flag PierceStatusEffects.
 */
using UnityEngine;

public class MythicNinjaRelic : MythicRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.PierceStatusEffects = true;
    }
}
