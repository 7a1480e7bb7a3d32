public class BracingKnowledgeTalent : OnLevelUpTalent
{
    private const int MAGIC_POINTS_TO_RESTORE = 5;

    private const int HEALTH_POINTS_TO_RESTORE = 5;

    // Properties
    public override string ReferenceName => "Bracing Knowledge";

    public override string Description
    {
        get
        {
            int num = 5;
            return $"On Level Up Restore {num} Magic Points and {5} Health Points";
        }
    }

    public override string Enhancement
    {
        get
        {
            int num = 5;
            return string.Format(base.Enhancement, num, num);
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription()
    {
        int num = 5;
        return string.Format(base.GetLocalizedDescription(), num, num);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        this.runManager.PlayerInstance.GainResource(5);
        this.runManager.PlayerInstance.Heal(5, false);
    }
}
