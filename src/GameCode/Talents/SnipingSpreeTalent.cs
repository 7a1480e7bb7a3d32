/// <summary>
/// Spree talent that adds 0.15 base range per proc and removes the accumulated range when a night
/// completes.
/// </summary>
[TalentID("sniping_spree_talent")]
public class SnipingSpreeTalent : SpreeTalent
{
    const float RANGE_INCREASE = 0.15f;

    float rangeAdded = 0.0f;

    public override string ReferenceName { get { return "Sniping Spree"; } }
    /// <summary>
    /// The range is shown as the raw 0.15, not as a percentage.
    /// </summary>
    public override string Description { get { return "Whenever you enter a shop, you gain " + RANGE_INCREASE.ToString() + " Range until the end of the next Night"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), RANGE_INCREASE);
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        runManager.CharacterSheet.BaseRange += RANGE_INCREASE;
        // The total tracks every proc, so one night-end subtraction undoes them all. For example,
        // three procs give 0.45.
        rangeAdded += RANGE_INCREASE;
    }

    void OnNightComplete()
    {
        runManager.CharacterSheet.BaseRange -= rangeAdded;
        rangeAdded = 0.0f;
    }
}
