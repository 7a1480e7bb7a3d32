/*
 * When applied, sets CollectorProcChanceMultiplier to 1.5, replacing any earlier value.
 */
using UnityEngine;

public class MythicArcherRelic : MythicRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.CollectorProcChanceMultiplier = 1.5f;
    }
}
