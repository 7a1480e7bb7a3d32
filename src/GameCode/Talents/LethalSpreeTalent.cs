/// <summary>
/// Spree talent that adds 7 percentage points of critical strike chance per proc and removes the
/// accumulated amount when a night completes.
/// </summary>
[TalentID("lethal_spree_talent")]
public class LethalSpreeTalent : SpreeTalent
{
    const float CRIT_TO_GAIN = 0.07f;

    /// <summary>
    /// Accumulates the crit chance granted since the last completed night. For example, three procs
    /// give 0.21, and it is all subtracted at once.
    /// </summary>
    float critAdded = 0.0f;

    public override string ReferenceName { get { return "Lethal Spree"; } }

    public override string Description { get { return "Whenever you enter a shop, you gain " + (100.0f * CRIT_TO_GAIN).ToString() + "% Critical Strike Chance until the end of the next Night"; } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * CRIT_TO_GAIN);
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        critAdded += CRIT_TO_GAIN;
        runManager.CharacterSheet.CriticalStrikeChance += CRIT_TO_GAIN;
    }

    void OnNightComplete()
    {
        // Subtracting and then resetting the total returns the stat to its level before the procs.
        runManager.CharacterSheet.CriticalStrikeChance -= critAdded;
        critAdded = 0.0f;
    }
}
