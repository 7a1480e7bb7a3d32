/// <summary>
/// A class for the Inspiring Knowledge Talent
/// <br/>
/// On Level Up Restore {HP_TO_RESTORE} Health Points
/// </summary>
public class InspiringKnowledgeTalent : OnLevelUpTalent
{
    private const int HP_TO_RESTORE = 5;

    public override string ReferenceName => "Inspiring Knowledge";

    public override string Description => "On Level Up Restore " + HP_TO_RESTORE.ToString() + " Health Points";

    public override string Enhancement => string.Format(base.Enhancement, HP_TO_RESTORE);

    public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), HP_TO_RESTORE);
	}

	public override void ProcTalent()
    {
        base.ProcTalent();

        // Each proc heals a flat 5, applied after the base handling.
        runManager.PlayerInstance.Heal(HP_TO_RESTORE);
    }
}
