/*
 * Supplies a required rarity of Common and a 10% proc chance to the base OnTalentLearntTalent.
 * Each proc adds 0.05 to the character sheet's CharacterSize, and nothing in this class subtracts
 * it.
 */
using UnityEngine;


public class BiggerIsBetterTalent : OnTalentLearntTalent
{
    const float PROC_CHANCE = .1f;
    const float SIZE_INCREASE = .05f;
    public override string ReferenceName => "Bigger Is Better";
    public override string Description => "Learning a " + RequiredRarity.ToString() + " Talent has a " + (PROC_CHANCE * 100).ToString() + "% chance to permanently increases your Size by " + (SIZE_INCREASE * 100f).ToString() + "%";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override TalentRarity RequiredRarity => TalentRarity.Common;

    public override float ProcChance => PROC_CHANCE;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (PROC_CHANCE * 100).ToString(), (SIZE_INCREASE * 100f).ToString());
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Added as a flat amount rather than multiplied, so five procs starting from a size of 1
        // give 1.25.
        runManager.CharacterSheet.CharacterSize += SIZE_INCREASE;
    }
}
