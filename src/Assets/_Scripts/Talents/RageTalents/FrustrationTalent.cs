/*
 * Raises maximum rage by 10 on equip, on top of what base.Equip sets up, and sets the night-start
 * rage value shown in its description to 5.
 */
using UnityEngine;

public class FrustrationTalent : ShortTemperTalent
{
    public const int RESOURCE_INCREASE = 10;

    //Description
    public override string ReferenceName => "Frustration";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string Description => "Your maximum rage is increased by " + RESOURCE_INCREASE + ". At the start of each Night you gain " + rageToGainOnNightStart + " Rage";

    //Description Overrides
    protected override int rageToGainOnNightStart => 5;
    protected override string GetLocalizedDescription()
    {
        // Formats a fixed localization key instead of the base text, filling in 10 and 5.
        return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Frustration-Description"), RESOURCE_INCREASE, rageToGainOnNightStart);
    }

    //Functionality
    public override void Equip()
    {
        base.Equip();
        runManager.AddMaxResource(RESOURCE_INCREASE, false);
    }
}
