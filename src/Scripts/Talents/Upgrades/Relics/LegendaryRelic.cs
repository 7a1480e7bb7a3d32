/// <summary>
/// Base for legendary relics with a wave requirement of 30. Apply raises waves mode's
/// PackRarityGroupOffset by 2, and a completed night whose CurrentNight equals 10 raises it by 1
/// more, so an offset of 0 reaches 3.
/// </summary>
public abstract class LegendaryRelic : Relic
{
    private const int PACK_RARITY_GROUP_OFFSET = 2;
    private const int WAVE_FOR_ADDITIONAL_RARITY_OFFSET = 10;

    public override string NegativeDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-Legendary-Downside");
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override int WaveSurvivalRequirement => 30;
    protected override void Apply()
    {
        base.Apply();
        wavesModeManager.PackRarityGroupOffset += PACK_RARITY_GROUP_OFFSET;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        if (levelManager.CurrentNight == WAVE_FOR_ADDITIONAL_RARITY_OFFSET)
        {
            wavesModeManager.PackRarityGroupOffset++;
        }
    }
}
