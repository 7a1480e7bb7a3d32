/*
 * Rare soulflame talent that creates one soulflame (plus any character bonus) every 10 seconds. On
 * equip it also extends every soulflame's lifetime by 0.5 seconds. Both description paths switch
 * between singular and plural wording based on SoulflameCount.
 */
using UnityEngine;

public class VitalityTalent : RegularSoulflamesTalent
{
    private const float SOULFLAME_LIFETIME_INCREASE = 0.5f;

    public override int BaseSoulflameCount
    {
        get
        {
            return 1;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Vitality";
        }
    }

    public override string Description
    {
        get
        {
            string output = "Create ";
            // With a count of 1 the singular name is used. Any other count uses the number and the
            // plural name.
            if (SoulflameCount == 1)
            {
                output += "a " + GameplayElementsToDisplay()[0].Name;
            }
            else
            {
                output += SoulflameCount + " " + GameplayElementsToDisplay()[0].PluralName;
            }
            output += " every " + TimeBetweenSouflameSpawn + " seconds. Your " + GameplayElementsToDisplay()[0].PluralName + " survive " + SOULFLAME_LIFETIME_INCREASE + " seconds longer";
            return output;
        }
    }

    public override string Enhancement
    {
        get
        {
            // The plural soulflame name fills the base enhancement text.
            return string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);
        }
    }

    protected override string GetLocalizedDescription()
    {
        if (SoulflameCount > 1)
        {
            // The plural text uses its own localization key instead of the base lookup. Its
            // arguments are count, plural name, interval, plural name and 0.5.
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Vitality-DescriptionPlural"), SoulflameCount,
                GameplayElementsToDisplay()[0].PluralName, TimeBetweenSouflameSpawn, GameplayElementsToDisplay()[0].PluralName, SOULFLAME_LIFETIME_INCREASE);
        }
        // The singular path uses the base localized text with the name, interval, plural name and
        // 0.5.
        return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name, TimeBetweenSouflameSpawn, GameplayElementsToDisplay()[0].PluralName, SOULFLAME_LIFETIME_INCREASE);
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override void Equip()
    {
        // base.Equip starts the periodic spawning before the duration bonus is added.
        base.Equip();
        runManager.CharacterSheet.SoulflameDuration+=SOULFLAME_LIFETIME_INCREASE;
    }
}
