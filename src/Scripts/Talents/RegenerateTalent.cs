/*
 * Heals the player HEALTH_TO_RESTORE points on each proc from the OnAbilityUseTalent base, with
 * activateFromTalentUses set to true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class RegenerateTalent : OnAbilityUseTalent
{
    private const int HEALTH_TO_RESTORE = 5; // <- EDITABLE

    public override string ReferenceName
    {
        get { return "Regenerate"; }
    }

    public override string Description
    {
        get { return "Whenever you use an Ability you restore " + HEALTH_TO_RESTORE.ToString() + " Health Points"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(AcidicChallenge);

    protected override bool activateFromTalentUses => true;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), HEALTH_TO_RESTORE);
    }

    public override void ProcTalent()
    {
        // At full health nothing is healed and the proc is not counted.
        if (playerUnit.CurrentHealthRatio >= 1f)
        {
            return;
        }

        // The heal comes first, then the proc is counted.
        runManager.PlayerInstance.Heal(HEALTH_TO_RESTORE, false);
        base.ProcTalent();
    }
}
