/*
 * Extends the MP regen rate talent. The base Equip applies the inherited regen bonus, and this
 * class then lowers the character sheet's minimum time between resource ticks to 0.5 seconds.
 */
using UnityEngine;

public class BookOfSoulsTalent : MPRegenRateTalent
{
    const float MINIMUM_TIME_BETWEEN_RESOURCE_TICKS = .5f;

    public override string ReferenceName => "Book of Souls";
    public override string Description => "Gain " + (100f * TimeBetweenMPTicksReduction).ToString() + "% MP Regeneration Rate, the minimum time between MP Regeneration is reduced to " + MINIMUM_TIME_BETWEEN_RESOURCE_TICKS.ToString() + " seconds";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override bool showProc => false;

    protected override string GetLocalizedDescription()
    {
        LocalizationManager localizationManager = Manager.Get<LocalizationManager>();
        string localizedDescription = localizationManager.GetLocalizedValue("Talent-BookOfSouls-Description");
        // The localized template takes the regen reduction as a percentage in {0} and the tick
        // floor in seconds in {1}; for example, a reduction of 0.25 shows as 25.
        return string.Format(localizedDescription, 100f * TimeBetweenMPTicksReduction, MINIMUM_TIME_BETWEEN_RESOURCE_TICKS);
    }

    public override void Equip()
    {
        // base.Equip must run first to keep the inherited regen bonus, because this override only
        // adds the tick floor.
        base.Equip();
        runManager.CharacterSheet.MinimumTimeBetweenResourceTicks = MINIMUM_TIME_BETWEEN_RESOURCE_TICKS;
    }
}
