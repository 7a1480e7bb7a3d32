/// <summary>
/// Base for epic relics with a wave requirement of 20. Apply lowers waves mode's
/// MaximumTimeBetweenPacks by 2, and that same 2 is formatted into the localized downside text.
/// </summary>
public abstract class EpicRelic : Relic
{
    private const float TIME_BETWEEN_PACKS_REDUCTION = 2f;
    public override string NegativeDescription => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-Epic-Downside"), TIME_BETWEEN_PACKS_REDUCTION);
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override int WaveSurvivalRequirement => 20;
    protected override void Apply()
    {
        base.Apply();
        wavesModeManager.MaximumTimeBetweenPacks -= TIME_BETWEEN_PACKS_REDUCTION;
    }
}
