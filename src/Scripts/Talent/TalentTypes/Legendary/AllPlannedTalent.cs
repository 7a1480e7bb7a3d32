/*
 * Sets ComboLevelForProc to 3 for the base ComboLevelIncreaseTalent and, after the base Equip
 * runs, sets HasAllPlanned on the character sheet. Unequip is overridden with an empty body.
 */
using UnityEngine;
using UnityEngine.Events;

public class AllPlannedTalent : ComboLevelIncreaseTalent
{
    public const int COMBO_LEVEL_FOR_PROC = 3;

    public override string ReferenceName => "Victory Tale";
    public override string Description => "Your Chain Talents give double their bonus when you reach a [Brilliant] Combo";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override int ComboLevelForProc => COMBO_LEVEL_FOR_PROC;

    public override void Equip()
    {
        base.Equip();
        runManager.CharacterSheet.HasAllPlanned = true;
    }

    public override void Unequip()
    {

    }
}
