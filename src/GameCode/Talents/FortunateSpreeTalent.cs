/// <summary>
/// Spree talent that adds 20% luck on each proc and removes everything it added when a night
/// completes.
/// </summary>
[TalentID("fortunate_spree_talent")]
public class FortunateSpreeTalent : SpreeTalent
{
    const float LUCK_TO_GAIN = 0.2f;

    /// <summary>
    /// Running total of luck granted since the last completed night, so several procs are undone
    /// together. For example, two procs add 0.4 and the night's end subtracts 0.4.
    /// </summary>
    float luckAdded = 0.0f;

    public override string ReferenceName { get { return "Fortunate Spree"; } }

    public override string Description { get { return "Whenever you enter a shop, you gain " + (100.0f * LUCK_TO_GAIN).ToString() + "% Luck until the end of the next Night"; } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * LUCK_TO_GAIN);
    }

    public override void Equip()
    {
        base.Equip();

        // The night-complete listener is added after the base equip and stays for as long as the
        // talent lives.
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        luckAdded += LUCK_TO_GAIN;
        runManager.CharacterSheet.Luck += LUCK_TO_GAIN;
    }

    void OnNightComplete()
    {
        // Subtracting the running total and then zeroing it keeps the luck from being removed
        // twice.
        runManager.CharacterSheet.Luck -= luckAdded;
        luckAdded = 0.0f;
    }
}
