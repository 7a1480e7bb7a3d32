/*
 * Rare bounty talent that, after 15 qualifying kills (fewer with reductions), cuts
 * TimeBetweenAttacks by 15% of its current value for five seconds. The exact amount removed is
 * stored so the end of the buff restores it, and a proc during the buff only restarts its timer.
 */
using UnityEngine;

public class SavageBountyTalent : BountyTalent
{
    private const float ATTACK_SPEED_INCREASE_RATIO = 0.15f;
    private const float BUFF_DURATION = 5f;
    /// <summary>
    /// Amount subtracted by the active buff, added back when the buff ends.
    /// </summary>
    private float timeBetweenAttacksRemoved = 0f;
    private TimedEvent buffTimedEvent = null;

    public override string ReferenceName
    {
        get
        {
            return "Savage Bounty";
        }
    }
    public override string Description
    {
        get
        {
            return "Killing " + EffectiveEnemyKillsRequired + " enemies grants " + ATTACK_SPEED_INCREASE_RATIO * 100f + "% Attack Speed for " + BUFF_DURATION + " seconds";
        }
    }
    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, EffectiveEnemyKillsRequired);
        }
    }
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }
    public override int BaseEnemyKillsRequired
    {
        get
        {
            return 15;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillsRequired, ATTACK_SPEED_INCREASE_RATIO * 100f, BUFF_DURATION);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // If the buff is already active, this refreshes the duration instead of cutting again, so
        // the buff never stacks.
        if (buffTimedEvent != null)
        {
            buffTimedEvent.ResetDuration(BUFF_DURATION);
            return;
        }
        // Example: a TimeBetweenAttacks of 1.0 removes 0.15, leaving 0.85; the end listener adds
        // back that same 0.15 even if the sheet changed in the meantime.
        timeBetweenAttacksRemoved = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE_RATIO;
        runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenAttacksRemoved;
        buffTimedEvent = qn.AddTimedEvent(BUFF_DURATION);
        buffTimedEvent.OnTimedEventEnded.AddListener((timed_event) =>
        {
            runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
            buffTimedEvent = null;
        });
    }
}
