/// <summary>
/// Spree talent that banks 30 combo points for each proc outside combat. It pays them out when the
/// night-in-progress phase begins.
/// </summary>
[TalentID("notorious_spree_talent")]
public class NotoriousSpreeTalent : SpreeTalent
{
    const int COMBO_TO_GAIN = 30;

    /// <summary>
    /// Combo points waiting to be paid out at the next night start.
    /// </summary>
    int comboToAdd = 0;

    public override string ReferenceName { get { return "Notorious Spree"; } }

    public override string Description { get { return "Whenever you enter a shop, you gain " + COMBO_TO_GAIN.ToString() + " Combo Points at the start of the next Night"; } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COMBO_TO_GAIN);
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // A proc during combat banks nothing.
        if (!levelManager.CombatInProgress)
        {
            comboToAdd += COMBO_TO_GAIN;
        }
    }

    void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Every other phase is ignored.
        if (level_phase != LevelPhase.NightInProgress)
        { return; }

        // Combo rises one step per call, so two banked procs mean 60 calls to IncrementComboCount.
        for (int index = 0; index < comboToAdd; index++)
        {
            runManager.IncrementComboCount();
        }

        comboToAdd = 0;

        // ProcTalent runs again after the payout. Whether it banks another 30 depends on
        // CombatInProgress at that moment.
        ProcTalent();
    }
}
