/// <summary>
/// Base for common relics: rarity Common, a wave requirement of 5 and a localized downside text.
/// Its Apply also lets additional packs appear in waves mode.
/// </summary>
public abstract class CommonRelic : Relic
{
    public override string NegativeDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-Common-Downside");

    public override TalentRarity Rarity => TalentRarity.Common;
    public override int WaveSurvivalRequirement => 5;
    protected override void Apply()
    {
        base.Apply();
        wavesModeManager.AdditionalPacksCanAppear = true;
    }
}
