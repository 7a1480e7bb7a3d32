/*
 * Adds 0.8 to OrbitalSpeed on equip. Soulflame spawning is set up by
 * RegularSoulflamesTalent.Equip, which runs first. The rest of the class builds the singular or
 * plural description from SoulflameCount, the spawn interval and the 10% speed figure. The
 * Soulflame element name is read from index 0 of the display list.
 */
using UnityEngine;

public class EntropyTalent : RegularSoulflamesTalent
{
    /// <summary>
    /// How much movement speed is gained by Soulflames.
    /// </summary>
    private const float SOULFLAME_MOVEMENT_SPEED_INCREASE = 0.1f;

    public override int BaseSoulflameCount => 1;
    public override string ReferenceName => "Entropy";
    public override string Description
    {
        get
        {
            string description = "Create ";

            // A count of exactly 1 reads "a <Name>". Any other count, including 0, uses the number
            // with the plural name.
            if(this.SoulflameCount == 1)
            {
                description += "a " + this.GameplayElementsToDisplay()[0].Name;
            }
            else
            {
                description += this.SoulflameCount.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            }

            // TimeBetweenSouflameSpawn is read as it stands, so the text follows any change to the
            // spawn interval.
            description += " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds. Your " + this.GameplayElementsToDisplay()[0].PluralName + " gain " + (EntropyTalent.SOULFLAME_MOVEMENT_SPEED_INCREASE * 100f).ToString() + "% movement speed";
            return description;
        }
    }

    /// <summary>
    /// True only while the display list is non-empty, so the enhancement depends on the base
    /// providing a Soulflame element.
    /// </summary>
    public override bool HasEnhancement => this.GameplayElementsToDisplay().Count > 0;

    protected override string GetLocalizedDescription()
    {
        // Counts above 1 use a separate plural template with the count as its first argument.
        // Otherwise the base template is used, with the singular name first and no count.
        if (this.SoulflameCount > 1)
        {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Entropy-DescriptionPlural"),
                                 this.SoulflameCount,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 this.TimeBetweenSouflameSpawn,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 EntropyTalent.SOULFLAME_MOVEMENT_SPEED_INCREASE * 100f);
        }
        else
        {
            return string.Format(base.GetLocalizedDescription(),
                                 this.GameplayElementsToDisplay()[0].Name,
                                 this.TimeBetweenSouflameSpawn,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 EntropyTalent.SOULFLAME_MOVEMENT_SPEED_INCREASE * 100f);
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override void Equip()
    {
        base.Equip();

        // The 10% is turned into an absolute amount: 8 * 0.1 = 0.8 is added to OrbitalSpeed.
        this.runManager.CharacterSheet.OrbitalSpeed += 8f * EntropyTalent.SOULFLAME_MOVEMENT_SPEED_INCREASE;
    }
}
