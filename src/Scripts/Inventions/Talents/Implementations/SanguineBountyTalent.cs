/*
 * Rare bounty talent that heals the player 5 health each time its kill counter reaches 15, or
 * fewer with bounty reductions.
 */
using UnityEngine;

public class SanguineBountyTalent : BountyTalent
{
    private const int HEALTH_INCREASE = 5;

    public override string ReferenceName
    {
        get
        {
            return "Sanguine Bounty";
        }
    }
    public override string Description
    {
        get
        {
            // Shows the effective count, for example 12 when a reduction of 3 is active.
            return "Killing " + EffectiveEnemyKillsRequired + " enemies heals " + HEALTH_INCREASE + " health points";
        }
    }
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }
    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, EffectiveEnemyKillsRequired);
        }
    }
    /// <summary>
    /// This is the count before the character sheet's bounty reduction and minimum are applied.
    /// </summary>
    public override int BaseEnemyKillsRequired
    {
        get
        {
            return 15;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillsRequired, HEALTH_INCREASE);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        playerUnit.Heal(HEALTH_INCREASE, false);
    }
}
