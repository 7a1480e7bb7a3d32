/// <summary>
/// Rare talent that adds two shots to the clip on equip and grants critical strike chance scaled by
/// clip size. Before purchase the description previews the bonus from the current clip; after
/// purchase it shows the amount actually gained.
/// </summary>
[TalentID("barrage_talent")]
public class BarrageTalent : Talent
{
    const float CRIT_CHANCE_PER_SHURIKEN = 0.01f;
    const int SHURIKENS_TO_ADD = 2;

    /// <summary>
    /// Holds the crit chance Equip added, for the purchased description. It stays 0 until Equip
    /// runs.
    /// </summary>
    float critChanceGained = 0.0f;

    public override string ReferenceName { get { return "Barrage"; } }

    public override string Description
    {
        get
        {
            float crit_chance_to_display = CRIT_CHANCE_PER_SHURIKEN;
            if (runManager != null)
            {
                if (Purchased)
                {
                    crit_chance_to_display = critChanceGained;
                }
                else
                {
                    crit_chance_to_display = critChanceToDisplay;
                }
            }
            return "Your clip contains " + SHURIKENS_TO_ADD.ToString() + " additional Shurikens, gain " + (100.0f * crit_chance_to_display).ToString() + "% Critical Strike chance " + StringUtility.FormatTextToCalculation("1% for every extra Shuriken in your Clip", true, false);
        }
    }

    protected override string GetLocalizedDescription()
    {
        float crit_chance_to_display = CRIT_CHANCE_PER_SHURIKEN;
        if (runManager != null)
        {
            if (Purchased)
            {
                crit_chance_to_display = critChanceGained;
            }
            else
            {
                crit_chance_to_display = critChanceToDisplay;
            }
        }
        // The format receives the shot count, the crit percentage and 1 as the per-shuriken
        // percent.
        return string.Format(base.GetLocalizedDescription(), SHURIKENS_TO_ADD, 100.0f * crit_chance_to_display, 1.0f);
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    /// <summary>
    /// The preview subtracts 4 from the clip size and the gain subtracts 6. The gain is read after
    /// Equip adds two shots, so both agree. For example, a clip of 6 previews 0.02; Equip raises it
    /// to 8 and gains 0.01 × (8 − 6) = 0.02.
    /// </summary>
    float critChanceToDisplay { get { return CRIT_CHANCE_PER_SHURIKEN * (runManager.CharacterSheet.ShotsPerClip - 4); } }
    float critChanceToGain { get { return CRIT_CHANCE_PER_SHURIKEN * (runManager.CharacterSheet.ShotsPerClip - 6); } }

    public override void Equip()
    {
        // The shots must be added first, so the crit gain uses the enlarged clip.
        runManager.CharacterSheet.ShotsPerClip += SHURIKENS_TO_ADD;
        runManager.CharacterSheet.CriticalStrikeChance += critChanceToGain;

        critChanceGained = critChanceToGain;
    }
}
