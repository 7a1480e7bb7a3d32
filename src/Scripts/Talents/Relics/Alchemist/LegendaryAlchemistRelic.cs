/*
 * When applied, also sets the sheet flag ForageAndAlchemyAreFree.
 */
using UnityEngine;

public class LegendaryAlchemistRelic : LegendaryRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.ForageAndAlchemyAreFree = true;
    }
}
