/*
 * Base for talents that react when the player fires a basic attack. While equipped it listens on
 * combatManager.OnAttackFired, drops ability attacks and failed ProcChance rolls, then runs the
 * subclass hook and, if ShowProc is set, the proc.
 */
using UnityEngine;

public abstract class OnBasicAttackFiredTalent : Talent
{
    public abstract void OnBasicAttackFired(Attack attack);
    public virtual float ProcChance
    {
        get
        {
            return 1f;
        }
    }

    public virtual bool ShowProc
    {
        get
        {
            return true;
        }
    }

    public override void Equip()
    {
        combatManager.OnAttackFired.AddListener(OnAttackFired);
    }
    public override void Unequip()
    {
        combatManager.OnAttackFired.RemoveListener(OnAttackFired);
    }

    protected virtual void OnAttackFired(Attack attack)
    {
        // A roll above ProcChance fails, so a chance of 0.08 passes on about 8% of fires.
        if(attack.IsAbility || Random.value > ProcChance)
        {
            return;
        }

        OnBasicAttackFired(attack);
        if (ShowProc)
        {
            ProcTalent();
        }
    }
}
