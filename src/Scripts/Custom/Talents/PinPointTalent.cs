/*
 * Gives each ability attack a one-time damage bonus. The bonus is added when the attack fires and
 * withdrawn at the first hit event for that attack, and the set links the two events for each
 * attack instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class PinPointTalent : Talent
{
    private const int BONUS_DAMAGE = 3;

    /// <summary>
    /// Holds ability attacks that still carry the bonus; an entry leaves on its first hit.
    /// </summary>
    private readonly HashSet<Attack> pendingBonusAttacks = new HashSet<Attack>();

    public override string ReferenceName	=> "Pin Point";

    public override string Description		=> $"Whenever an Ability deals damage for the first time it deals {BONUS_DAMAGE} additional damage";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BONUS_DAMAGE);
    }

    public override void Equip()
    {
        combatManager.OnAttackFired.AddListener(OnAttackFired);
        combatManager.OnAttackHit.AddListener(OnAttackHit);
    }

    private void OnAttackFired(Attack attack)
    {
        if(!attack.IsAbility)
            return;

        attack.AdjustBonusDamage(BONUS_DAMAGE);
        pendingBonusAttacks.Add(attack);
    }

    private void OnAttackHit(Attack attack)
    {
        // HashSet.Remove returns false for attacks that were already hit or never recorded, so the
        // bonus is withdrawn only once per attack.
        if (!attack.IsAbility || !pendingBonusAttacks.Remove(attack))
            return;

        attack.AdjustBonusDamage( -BONUS_DAMAGE);
    }
}
