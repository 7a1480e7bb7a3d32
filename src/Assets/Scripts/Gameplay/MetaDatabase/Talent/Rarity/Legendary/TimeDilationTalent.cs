/*
 * On equip, lowers the cooldown-ratio floor to 1 - MAXIMUM_COOLDOWN_REDUCTION and cuts the ability
 * cooldown ratio by up to COOLDOWN_REDUCTION_INCREASE.
 */
using UnityEngine;

public class TimeDilationTalent : Talent
{
    private const float COOLDOWN_REDUCTION_INCREASE = 0.2f;
    private const float MAXIMUM_COOLDOWN_REDUCTION = 0.95f;

    public override string ReferenceName => "Time Dilation";
    public override string Description => "Gain " + (COOLDOWN_REDUCTION_INCREASE * 100f).ToString() + "% Cooldown Reduction, your Cooldown Reduction cap is increased to " + (MAXIMUM_COOLDOWN_REDUCTION * 100f).ToString() + "%";
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(TimeWizardChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COOLDOWN_REDUCTION_INCREASE * 100f, MAXIMUM_COOLDOWN_REDUCTION * 100f);
    }

    public override void Equip()
    {
        // Assigned outright rather than compared with the old value, so the floor becomes 0.05
        // whatever it was before.
        runManager.CharacterSheet.AbsoluteMinimumCooldownRatio = 1f - MAXIMUM_COOLDOWN_REDUCTION;
        // The cut is 20% of the current ratio, capped at 0.2. A ratio of 1 drops to 0.8, a ratio
        // of 0.5 drops to 0.4, and a ratio of 1.5 loses only 0.2.
        runManager.CharacterSheet.AbilityCooldownRatio -= Mathf.Min(runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_INCREASE, COOLDOWN_REDUCTION_INCREASE);
    }
}
