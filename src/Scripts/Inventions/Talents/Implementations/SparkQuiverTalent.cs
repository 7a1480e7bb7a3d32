/*
 * Rare quiver talent that, on an 8% (plus shared quiver bonus) roll when the player fires a basic
 * attack, schedules a second attack in the original bullet's direction after AttackDelay seconds.
 * Subclasses can change the delay and override FireDelayedBonusAttack to alter the extra shot.
 */
using UnityEngine;

public class SparkQuiverTalent : OnBasicAttackFiredTalent
{
    private const float BONUS_ATTACK_CHANCE = 0.08f;

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Spark Quiver";
        }
    }
    public override string Description
    {
        get
        {
            return "Your attacks have a " + ProcChance * 100f + "% chance to fire another attack in the same direction";
        }
    }

    protected virtual float AttackDelay
    {
        get
        {
            return 0.25f;
        }
    }

    public override float ProcChance
    {
        get
        {
            return BONUS_ATTACK_CHANCE + (runManager == null ? 0f : runManager.CharacterSheet.QuiverProcChanceIncrease);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f);
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        // Attacks made by talents are skipped, so a bonus attack can never trigger another.
        if(attack.FromTalent)
        {
            return;
        }

        Bullet original_attack = null;
        // Only Bullet attacks supply the travel direction used later; anything else logs an error
        // and does nothing.
        if (attack is Bullet)
        {
            original_attack = (Bullet)attack;
        }
        else
        {
            Debug.LogError("Player's basic attack isn't a bullet so cannot proc Spark Quiver");
            return;
        }

        TimedEvent delayed_attack_timed_event = qn.AddTimedEvent(AttackDelay);
        // The captured bullet's TravelDirection is read when the delay ends, not at fire time.
        delayed_attack_timed_event.OnTimedEventEnded.AddListener((timed_event) =>
        {
            FireDelayedBonusAttack(original_attack);
        });
    }

    protected virtual void FireDelayedBonusAttack(Bullet original_attack)
    {
        runManager.PlayerInstance.ExecuteAttack(original_attack.TravelDirection, true, false, false);
    }
}
