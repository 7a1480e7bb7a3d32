/*
 * A quest-completion talent that heals the player for 20 Health Points each time it procs.
 */
using UnityEngine;

public class DopamineTalent : QuestCompletionTalent
{
    private const int HEALTH_POINTS_TO_RESTORE = 20;

    public override string ReferenceName
    {
        get
        {
            return "Dopamine";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you complete a Quest you restore " + HEALTH_POINTS_TO_RESTORE.ToString() + " Health Points";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), HEALTH_POINTS_TO_RESTORE);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // The literal 20 matches HEALTH_POINTS_TO_RESTORE, which the texts show; change both
        // together to keep the tooltip accurate.
        this.playerUnit.Heal(20, false);
    }
}
