/*
 * Raises the maximum resource by its current value on equip, doubling it; for example, a maximum
 * of 50 becomes 100.
 */
using UnityEngine;

public class SweetComboTalent : Talent
{

    public override string ReferenceName => "Inflame";

    public override string Description => "Your Maximum Rage is doubled";

    public override string Enhancement => GetDisplayDescription();

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip() =>runManager.AddMaxResource(runManager.PlayerInstance.MaxResourcePoints, false);
}
