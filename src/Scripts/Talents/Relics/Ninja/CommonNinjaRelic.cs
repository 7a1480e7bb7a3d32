/*
 * When applied, also sets the sheet flag BasicAttacksAreFlowers.
 */
using UnityEngine;

public class CommonNinjaRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.BasicAttacksAreFlowers = true;
    }
}
