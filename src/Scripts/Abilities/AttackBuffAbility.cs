/*
 * Base for abilities that buff a number of upcoming attacks. Casting replaces any existing
 * AttackBuff with a new one built from the virtual settings, listens for its attack and removal
 * events, and, when ResetAttackTimer is true, resets the basic attack timer. Subclasses override
 * the properties to tune the buff and the two handlers to react to it.
 */
using UnityEngine;

public abstract class AttackBuffAbility : Ability
{
    public virtual int BaseNumberOfAttacksBuffed => 1;

    public virtual int EffectiveNumberOfAttacksBuffed => BaseNumberOfAttacksBuffed;

    /// <summary>
    /// Reads the live buff's counter, or 0 when no buff is active.
    /// </summary>
    public int AttackRemainingBeforeBuffRemoval
    {
        get
        {
            if (attackBuff != null)
                return attackBuff.AttackRemainingBeforeBuffRemoval;
            else
                return 0;
        }
    }

    public virtual bool ProcFromTalentOrAbilityAttacks => true;
    public virtual bool RequiresBasicAttackForTalentAndAbilityAttacks => true;
    public virtual bool ProcOnShotsBeyondFirstInBasicAttack => true;
    public virtual bool ResetAttackTimer => true;
    public virtual Color BuffLightColor => (Color.red + Color.yellow) / 2;

    protected AttackBuff attackBuff;

    protected override void Cast()
    {
        OnBuffAdded();
        if (ResetAttackTimer)
            playerUnit.ResetBasicAttackTimer();
    }

    protected virtual void OnBuffAdded()
    {
        // Forcing off the old buff first means a recast starts from a fresh count instead of
        // leaving two buffs attached.
        if (attackBuff != null)
            attackBuff.ForceRemoveBuff();

        attackBuff = new AttackBuff(EffectiveNumberOfAttacksBuffed, BuffLightColor, playerUnit, ID, ProcFromTalentOrAbilityAttacks, RequiresBasicAttackForTalentAndAbilityAttacks, ProcOnShotsBeyondFirstInBasicAttack);
        attackBuff.OnBuffedAttackMade.AddListener(OnBuffedAttackMade);
        attackBuff.OnBuffRemoved.AddListener(OnBuffRemoved);
        attackBuff.AddBuff();
    }

    /// <summary>
    /// Clearing the field makes AttackRemainingBeforeBuffRemoval report 0 and stops OnBuffAdded
    /// from force-removing a buff that is already gone.
    /// </summary>
    protected virtual void OnBuffRemoved()
    {
        attackBuff = null;
    }

    protected virtual void OnBuffedAttackMade(Bullet attack)
    {
    }
}
