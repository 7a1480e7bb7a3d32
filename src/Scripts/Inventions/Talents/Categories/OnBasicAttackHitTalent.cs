/*
 * Base for talents triggered when a basic attack hits. While equipped it listens on
 * combatManager.OnAttackHit and ignores non-basic attacks and failed ProcChance rolls. It records
 * the attack, then calls OnBasicAttackHit and ProcTalent in that order.
 */
using UnityEngine;

public abstract class OnBasicAttackHitTalent : Talent
{
    public abstract void OnBasicAttackHit(Attack attack);
    protected Attack mostRecentBasicAttackProcced;
    public virtual float ProcChance
    {
        get
        {
            return 1f;
        }
    }
    public override void Equip()
    {
        combatManager.OnAttackHit.AddListener(OnAttackHit);
    }
    public override void Unequip()
    {
        combatManager.OnAttackHit.RemoveListener(OnAttackHit);
    }

    protected virtual void OnAttackHit(Attack attack)
    {
        if (!attack.IsBasicAttack  || Random.value > ProcChance)
        {
            return;
        }

        // This is set before the hook runs, so subclasses can read it there.
        mostRecentBasicAttackProcced = attack;
        OnBasicAttackHit(attack);
        ProcTalent();
    }
}
