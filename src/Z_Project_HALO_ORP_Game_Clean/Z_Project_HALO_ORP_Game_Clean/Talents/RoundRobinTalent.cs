/*
 * On equip, adds 5 percentage points to the sheet's round bonus, which every RoundsTalent adds to
 * its base chance, for example raising 0.15 to 0.20.
 */
using UnityEngine;

public class RoundRobinTalent : Talent
{
    const float PROBABILITY_TO_ADD = .05f;
    public override string ReferenceName => "Round Robin";

    public override string Description => $"Your Rounds Talents have an extra {PROBABILITY_TO_ADD * 100f}% chance to Activate";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), PROBABILITY_TO_ADD * 100f);
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override void Equip()
    {
        // The bonus is a running sum on the sheet, so each equip adds another 0.05.
        runManager.CharacterSheet.RoundTalentsBonusProcChance += PROBABILITY_TO_ADD;
    }
}
