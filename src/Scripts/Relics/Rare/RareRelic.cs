/// <summary>
/// Base for rare relics: a shared localised downside and unlocking at 10 waves survived. Applying
/// raises the waves-mode pack rarity group offset by 1, and completing night 10 raises it by 1
/// more, so from then on it is up by 2.
/// </summary>
public abstract class RareRelic : Relic
{
    public override string NegativeDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-Rare-Downside");

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override int WaveSurvivalRequirement => WAVE_FOR_ADDITIONAL_RARITY_OFFSET;

    private const int PACK_RARITY_GROUP_OFFSET = 1;
    private const int WAVE_FOR_ADDITIONAL_RARITY_OFFSET = 10;

    protected override void Apply()
    {
        base.Apply();
        wavesModeManager.PackRarityGroupOffset += PACK_RARITY_GROUP_OFFSET;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        if(levelManager.CurrentNight == WAVE_FOR_ADDITIONAL_RARITY_OFFSET)
        {
            wavesModeManager.PackRarityGroupOffset += PACK_RARITY_GROUP_OFFSET;
        }
    }
}
