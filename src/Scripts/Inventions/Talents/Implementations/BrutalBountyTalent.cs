/*
 * Rare bounty talent that, after 15 qualifying kills (fewer with reductions), grants +3 Attack
 * Damage and +0.15 bullet size for five seconds. The buff does not stack: buffTimedEvent is
 * non-null while the buff is active, and a proc during that time only restarts the timer.
 */
using UnityEngine;
using UnityEngine.Events;

public class BrutalBountyTalent : BountyTalent
{
    private const int ATTACK_DAMAGE_INCREASE = 3;
    private const float BULLET_SIZE_INCREASE = 0.15f;
    private const float ATTACK_DAMAGE_DURATION = 5f;

    /// <summary>
    /// Holds the event from qn.AddTimedEvent while the buff is applied, and is null otherwise.
    /// </summary>
    private TimedEvent buffTimedEvent = null;

    public override string ReferenceName
    {
        get
        {
            return "Brutal Bounty";
        }
    }
    public override string Description
    {
        get
        {
            return "Killing " + EffectiveEnemyKillsRequired + " enemies grants " + ATTACK_DAMAGE_INCREASE + " bonus Attack Damage for " + ATTACK_DAMAGE_DURATION + " seconds";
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
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillsRequired, ATTACK_DAMAGE_INCREASE, ATTACK_DAMAGE_DURATION);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // A re-proc while the buff is active restarts the five seconds without adding the stats
        // again.
        if (buffTimedEvent != null)
        {
            buffTimedEvent.ResetDuration(ATTACK_DAMAGE_DURATION);
            return;
        }
        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_INCREASE;
        runManager.CharacterSheet.BulletSize += BULLET_SIZE_INCREASE;
        buffTimedEvent = qn.AddTimedEvent(ATTACK_DAMAGE_DURATION);
        // When the event ends, the listener subtracts exactly the amounts added and clears the
        // field, so the next proc applies a fresh buff.
        buffTimedEvent.OnTimedEventEnded.AddListener((timed_event) =>
        {
            runManager.CharacterSheet.AttackDamage -= ATTACK_DAMAGE_INCREASE;
            runManager.CharacterSheet.BulletSize -= BULLET_SIZE_INCREASE;
            buffTimedEvent = null;
        });
    }
}
