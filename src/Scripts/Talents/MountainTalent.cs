/// <summary>
/// Legendary talent that, once, on Equip, raises maximum health, raw parry chance and health
/// regeneration.
/// </summary>
public class MountainTalent : Talent
{
    private const int MAX_HEALTH_INCREASE = 25;
    private const float PARRY_CHANCE_INCREASE = 0.1f;
    private const float HEALTH_REGEN_INCREASE_RATIO = 0.25f;

    public override string ReferenceName => "Mountain";
    public override string Description => "Increases your Maximum Health by " + MAX_HEALTH_INCREASE.ToString() + ", your Parry Chance by " + (PARRY_CHANCE_INCREASE * 100.0f).ToString() + "% and your Health Regeneration Rate by " + (HEALTH_REGEN_INCREASE_RATIO * 100.0f).ToString() + "%" + StringUtility.FormatTextToReferenceStyle("Break yourself on my body");
    public override TalentRarity Rarity => TalentRarity.Legendary;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), MAX_HEALTH_INCREASE, PARRY_CHANCE_INCREASE*100.0f, HEALTH_REGEN_INCREASE_RATIO *100.0f);
    }



    public override void Equip()
    {
        runManager.AddMaxHealth(MAX_HEALTH_INCREASE, true);
        // Parry chance goes up by a flat 0.1 and is not scaled.
        runManager.CharacterSheet.RawParryChance += PARRY_CHANCE_INCREASE;

        // Regeneration speeds up because the gap between ticks shrinks by 25% of its current
        // value; a 4 second interval drops by 1 to 3 seconds.
        float healthRegenRateReduction = runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks * HEALTH_REGEN_INCREASE_RATIO;
        runManager.CharacterSheet.rawTimeBetweenHealthRegenTicks -= healthRegenRateReduction;
    }
}
