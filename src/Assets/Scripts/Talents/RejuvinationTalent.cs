/// <summary>
/// Defines a talent that grants combo points whenever the player regenerates health. Equip
/// subscribes ProcTalent to the run manager's regeneration event, and each proc raises the combo
/// count three times.
/// </summary>
public class RejuvinationTalent : Talent
{
    public override string ReferenceName
    {
        get { return "Rejuvination"; }
    }
    public override string Description
    {
        get { return "When you Regenerate Health Points you gain " + COMBO_KILLS_TO_GAIN.ToString() + " Combo Points"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    private const int COMBO_KILLS_TO_GAIN = 3;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COMBO_KILLS_TO_GAIN);
    }

    public override void Equip()
    {
        runManager.OnPlayerHealthRegenererated.AddListener(ProcTalent);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // IncrementComboCount is called once per point, COMBO_KILLS_TO_GAIN times.
        for (int i = 0; i < COMBO_KILLS_TO_GAIN; i++)
        {
            runManager.IncrementComboCount();
        }
    }
}
