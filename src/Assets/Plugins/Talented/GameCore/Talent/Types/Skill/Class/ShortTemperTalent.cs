/// <summary>
/// Each time the level enters NightInProgress, the talent procs. ProcTalent then passes
/// rageToGainOnNightStart to the player's GainResource. That value defaults to 10 but is virtual,
/// so a subclass can change the grant, while the localized description still formats the constant.
/// Equip subscribes to phase changes; other phases return early.
/// </summary>
public class ShortTemperTalent : Talent
{
    private const int RAGE_TO_GAIN = 10;




    public override string ReferenceName => "Short Temper";

    public override string Description => "At the start of each night, gain " + RAGE_TO_GAIN.ToString() + " Rage";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected virtual int rageToGainOnNightStart => RAGE_TO_GAIN;









    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), RAGE_TO_GAIN);
    }

    public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void Unequip()
    {
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
            return;

        ProcTalent();


    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.PlayerInstance.GainResource(rageToGainOnNightStart);
    }



}
