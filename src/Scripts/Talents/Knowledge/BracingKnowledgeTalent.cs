/// <summary>
/// On each level up, gives the player 5 resource points and heals 5 health. The description, the
/// enhancement and the localized text all put the same 5 into their placeholders.
/// </summary>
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
            int magicPointsToRestore = 5;
            return $"On Level Up Restore {magicPointsToRestore} Magic Points and {5} Health Points";
        }
    }

    public override string Enhancement
    {
        get
        {
            int pointsToRestore = 5;
            // Fills placeholders {0} and {1} of the base enhancement text with 5.
            return string.Format(base.Enhancement, pointsToRestore, pointsToRestore);
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription()
    {
        int pointsToRestore = 5;
        return string.Format(base.GetLocalizedDescription(), pointsToRestore, pointsToRestore);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Resource comes first and health second; both amounts are fixed and do not scale with
        // level.
        this.runManager.PlayerInstance.GainResource(5);
        this.runManager.PlayerInstance.Heal(5, false);
    }
}
