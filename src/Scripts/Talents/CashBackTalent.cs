/*
 * Refunds ability costs at random. Equip subscribes to the combat manager's resource-spent event,
 * and each spend rolls once against PROC_CHANCE.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class CashBackTalent : Talent
{
    private const float PROC_CHANCE = 0.25f; // <- EDITABLE

    public override string ReferenceName
    {
        get { return "Cash Back"; }
    }

    public override string Description
    {
        get { return "Your Abilities have a " + PROC_CHANCE * 100f + "% chance to refund their Cost"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(GoldRushChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * PROC_CHANCE);
    }

    public override void Equip()
    {
        combatManager.OnResourceSpentOnAbility.AddListener(OnResourceSpentOnAbility);
    }

    private void OnResourceSpentOnAbility(int resource)
    {
        // Random.value lies between 0 and 1, so this returns for rolls above 0.25 and the refund
        // goes ahead on about one spend in four.
        if (UnityEngine.Random.value > PROC_CHANCE)
        {
            return;
        }

        // The refund is exactly the amount reported as spent, and the proc is counted after it.
        runManager.PlayerInstance.GainResource(resource);
        ProcTalent();
    }
}
