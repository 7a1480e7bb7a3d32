/*
 * When applied, adds one shot per clip, for example from 6 to 7.
 */
using UnityEngine;

public class RareNinjaRelic : RareRelic
{
    private const int ADDITIONAL_SHOTS = 1;

    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.ShotsPerClip += ADDITIONAL_SHOTS;
    }
}
