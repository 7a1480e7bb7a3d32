/*
 * Grants one gold whenever an ability is used whose effective cost is at least five gold.
 */
using UnityEngine;
using UnityEngine.Events;

public class BigBlindTalent : Talent
{
    private const int GOLD_COST_REQUIREMENT = 5;
    private const int GOLD_TO_GRANT = 1;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Big Blind";
    public override string Description => $"Every time you spend {GOLD_COST_REQUIREMENT} or more Gold on an Ability you gain {GOLD_TO_GRANT} Gold";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GOLD_COST_REQUIREMENT, GOLD_TO_GRANT);
    }

    public override void Equip()
    {
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }

    private void OnAbilityUsed(Ability ability)
    {
        // The check uses EffectiveCost. A cost of exactly 5 still procs, while 4 does not.
        if (ability.EffectiveCost < GOLD_COST_REQUIREMENT)
            return;
        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
		runManager.PlayerInstance.GainResource(GOLD_TO_GRANT);
    }
}
