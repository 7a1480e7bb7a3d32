/*
 * Each time the inherited regeneration proc fires, lowers the ability cooldown ratio and records
 * how much it removed. When the Night completes, everything removed is added back.
 */
using UnityEngine;

public class OverclockTalent : OnMPRegenTalent
{
    private const float COOLDOWN_REDUCTION_TO_ADD = 0.02f;
    private float cooldownRatioRemoved;

    public override string ReferenceName { get { return "Overclock"; } }

    public override string Description
    {
        get
        {
            return "Whenever you regenerate Magic Points you have a " + (ProcChance * 100f).ToString() + "% chance to increase your Cooldown Reduction by " + (COOLDOWN_REDUCTION_TO_ADD * 100f) + "% until the end of the Night";
        }
    }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f, (COOLDOWN_REDUCTION_TO_ADD * 100f));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The cut is 2% of the current ratio, capped at 0.02. A ratio of 1.0 loses 0.02, and a
        // ratio of 0.5 loses 0.01, so the cap only matters above 1.0.
        float cooldownReductionToAdd = Mathf.Min(runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_TO_ADD, COOLDOWN_REDUCTION_TO_ADD);

        runManager.CharacterSheet.AbilityCooldownRatio -= cooldownReductionToAdd;
        cooldownRatioRemoved += cooldownReductionToAdd;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Adding back the recorded sum, rather than recomputing it, restores the exact amount the
        // procs took.
        runManager.CharacterSheet.AbilityCooldownRatio += cooldownRatioRemoved;
        cooldownRatioRemoved = 0f;
    }
}
