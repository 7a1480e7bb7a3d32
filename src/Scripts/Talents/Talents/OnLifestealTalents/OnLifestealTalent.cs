/*
 * Listens for player lifesteal events from the run manager and stores the latest attack and unit
 * for subclasses. It counts lifesteals and calls ProcTalent when both the random chance and the
 * count requirement pass. Only a proc that reaches this ProcTalent resets the count.
 */
using UnityEngine;

public abstract class OnLifestealTalent : Talent
{
    protected Attack mostRecentLifestealingAttack;
    protected Unit mostRecentLifestolenUnit;
    private int currentLifestealCount;

    public virtual float ProcChance { get { return 1f; } }
    public virtual int RequirementForProc { get { return 1; } }

    public override void Equip()
    {
        runManager.OnPlayerLifestealed.AddListener(OnLifestealed);
    }

    public override void Unequip()
    {
        runManager.OnPlayerLifestealed.RemoveListener(OnLifestealed);
    }

    protected virtual bool CanProc()
    {
        // The chance is checked before the count. With ProcChance 1, Random.value can never exceed
        // it, so only the count can block.
        if (Random.value > ProcChance) { return false; }

        // With the default requirement of 1 this always passes. A requirement of 20 procs on every
        // 20th lifesteal.
        if (currentLifestealCount < RequirementForProc) { return false; }

        return true;
    }

    private void OnLifestealed(Attack attack, Unit unit)
    {
        // The stored attack and unit are written before any check, so subclasses read the
        // triggering lifesteal inside CanProc and ProcTalent.
        mostRecentLifestealingAttack = attack;
        mostRecentLifestolenUnit = unit;

        currentLifestealCount += 1;

        if (!CanProc()) { return; }

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The reset happens only when a subclass calls base.ProcTalent. An override that returns
        // early keeps the count growing.
        currentLifestealCount = 0;
    }
}
