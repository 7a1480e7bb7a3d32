/*
 * Sets HasTheAltar on the character sheet and counts a proc each time the sheet's
 * OnTheAltarProcced event fires; both are set up in Equip, the only method this class overrides.
 */
using UnityEngine;
using UnityEngine.Events;

public class TheAltarTalent : Talent
{
    public const int SACRIFICES_FOR_DOUBLE_TRIGGER = 1;

    public override string ReferenceName => "The Altar";
    public override string Description => "Whenever a Sacrifice Activates, it Activates a second time";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.CharacterSheet.HasTheAltar = true;
        runManager.CharacterSheet.OnTheAltarProcced.AddListener(ProcTalent);
    }
}
