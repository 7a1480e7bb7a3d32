/*
 * Trades 10 health for a stacking attack speed and damage bonus that lasts until the night
 * completes. Each cast records what it changed, so the night-complete handler can restore the
 * stats exactly.
 */
using UnityEngine;

public class BloodPactAbility : Ability
{
    public override string ReferenceName { get { return "Blood Pact"; } }

    public override string Description
    {
        get
        {
            return "Sacrifice " + HEALTH_TO_SACRIFICE.ToString() + " Health Points to gain " +
    (ATTACK_SPEED_TO_GAIN * 100).ToString() + "% Attack Speed and " + ATTACK_DAMAGE_TO_GAIN.ToString() + " Attack Damage until the end of the Night.\n\n(This effect will not break your current Combo)";
        }
    }

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), HEALTH_TO_SACRIFICE, (ATTACK_SPEED_TO_GAIN * 100), ATTACK_DAMAGE_TO_GAIN);

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 5; } }

    /// <summary>
    /// The comparison is strictly greater, so the cast is blocked at exactly 10 health or less.
    /// </summary>
    public override bool CanUseAbility => base.CanUseAbility && runManager.PlayerInstance.CurrentHealthPoints > HEALTH_TO_SACRIFICE;

    const float ATTACK_SPEED_TO_GAIN = 0.05f;
    const int ATTACK_DAMAGE_TO_GAIN = 1;
    const int HEALTH_TO_SACRIFICE = 10;

    float timeBetweenAttacksRemoved;
    int attackDamageAdded;

    protected override void Cast()
    {
        runManager.PlayerInstance.TryTakeDamage(HEALTH_TO_SACRIFICE, null, true, null);

        // Zero removed time marks the first cast since the last cleanup, so the night listener is
        // added then.
        if (timeBetweenAttacksRemoved == 0)
            levelManager.OnNightComplete.AddListener(OnDayComplete);

        // Each cast cuts 5% of the current, already reduced interval, so stacks compound. For
        // example, 1.0s becomes 0.95s, then 0.9025s, with 0.0975s recorded to restore.
        float timeBetweenAttacksToRemove = ATTACK_SPEED_TO_GAIN * runManager.CharacterSheet.TimeBetweenAttacks;
        runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenAttacksToRemove;
        timeBetweenAttacksRemoved += timeBetweenAttacksToRemove;

        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_TO_GAIN;
        attackDamageAdded += ATTACK_DAMAGE_TO_GAIN;
    }

    /// <summary>
    /// Adds back the total removed interval and damage, resets both trackers so the next cast
    /// resubscribes, and unsubscribes itself.
    /// </summary>
    private void OnDayComplete()
    {
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
        timeBetweenAttacksRemoved = 0;

        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        attackDamageAdded = 0;

        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
