/*
 * Raises maximum rage by 10 and adds 10 to the character sheet's minimum current resource value,
 * which the description presents as a floor for rage.
 */
using UnityEngine;

public class AbandonTalent : Talent
{
    const int MAXIMUM_RAGE_TO_GAIN = 10;
    const int ABSOLUTE_MINIMUM_RAGE = 10;

    public override string ReferenceName => "Abandon";
    public override string Description => "You gain " + MAXIMUM_RAGE_TO_GAIN.ToString() + " Maximum Rage and Your Rage cannot drop below " + ABSOLUTE_MINIMUM_RAGE.ToString();

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), MAXIMUM_RAGE_TO_GAIN, ABSOLUTE_MINIMUM_RAGE);
    }

    public override void Equip()
    {
        runManager.AddMaxResource(MAXIMUM_RAGE_TO_GAIN, true);
        // Added with +=, so this stacks on any floor already set instead of replacing it; for
        // example, an existing 5 becomes 15.
        runManager.CharacterSheet.MimimumCurrentResourceValue += ABSOLUTE_MINIMUM_RAGE;
    }
}
