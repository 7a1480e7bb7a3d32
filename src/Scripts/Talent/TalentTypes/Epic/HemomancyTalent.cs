/*
 * Lets abilities be paid with health once magic points run out by setting HasHemomancy on the
 * character sheet. It counts a proc each time the combat manager reports a hemomancy use, and
 * Equip and Unequip add and remove the same flag and listener.
 */
using UnityEngine;
using UnityEngine.Events;

public class HemomancyTalent : Talent
{
    public const float MP_REDUCTION_RATIO = .5f;
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Hemomancy";
    public override string Description => "If you have no remaining Magic Points, you can cast abilities with Health Points instead (This effect will not break your Combo)";

    public override void Equip()
    {
        runManager.CharacterSheet.HasHemomancy = true;
        combatManager.OnHemomancyUsed.AddListener(OnHemomancyUsed);
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.HasHemomancy = false;
        combatManager.OnHemomancyUsed.RemoveListener(OnHemomancyUsed);
    }

    void OnHemomancyUsed(Ability ability)
    {
        ProcTalent();
    }
}
