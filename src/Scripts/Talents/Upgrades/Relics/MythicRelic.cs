/// <summary>
/// Base for mythic relics with a wave requirement of 50 and a localized downside text. Its Apply
/// turns on early hexes in waves mode.
/// </summary>
public abstract class MythicRelic : Relic
{
    private const int HEX_OFFSET = 2;
    public override string NegativeDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-Mythic-Downside");
    public override TalentRarity Rarity => TalentRarity.Mythic;
    public override int WaveSurvivalRequirement => 50;
    protected override void Apply()
    {
        base.Apply();
        wavesModeManager.EarlyHexes = true;
    }
}
