/// <summary>
/// Raises the character sheet's raw lifesteal chance by 0.01 each time the inherited helper-death
/// proc fires. It keeps a running total so that all of it can be taken back when the level manager
/// reports the Night complete. Equip has to run for the night listener to exist.
/// </summary>
public class PotentSacrificeTalent : HelperDeathTalent
{
    private const float LIFESTEAL_TO_GAIN = 0.01f;
    private float lifestealAdded;
    public override string ReferenceName { get { return "Potent Sacrifice"; } }
    public override string Description
    {
        get
        {
            return "Helpers have a " + (100f * ProcChance).ToString() + "% chance to grant " + (100f * LIFESTEAL_TO_GAIN).ToString() + "% Lifesteal until the end of the Night when dying";
        }
    }
    public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
    public override float BaseProcChance { get { return 0.05f; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100f * ProcChance), (100f * LIFESTEAL_TO_GAIN));
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The running total is kept separately so the reset can undo every stack at once, whatever
        // else has changed the sheet value in the meantime.
        lifestealAdded += LIFESTEAL_TO_GAIN;

        runManager.CharacterSheet.RawLifestealChance += LIFESTEAL_TO_GAIN;
    }

    private void OnNightComplete()
    {
        // Three procs in one Night leave lifesteal 0.03 higher, so 0.03 is subtracted here and the
        // total returns to zero for the next Night.
        runManager.CharacterSheet.RawLifestealChance -= lifestealAdded;
        lifestealAdded = 0f;
    }
}
