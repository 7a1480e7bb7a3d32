/*
 * When applied, also sets the sheet flag CoinsAreBankNotes.
 */
using UnityEngine;

public class CommonBanditRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.CoinsAreBankNotes = true;
    }
}
