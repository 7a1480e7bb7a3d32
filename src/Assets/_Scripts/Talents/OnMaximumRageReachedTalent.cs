/*
 * Base for talents that apply a buff once the current resource equals its maximum. The check runs
 * on equip and after every resource change, and buffApplied stays set until a subclass clears it.
 */
using UnityEngine;

public abstract class OnMaximumRageReachedTalent : Talent
{
    protected bool buffApplied = false;

    public override void Equip()
    {
        runManager.OnResourceAdded.AddListener(RefreshBuff);
        runManager.OnResourceRemoved.AddListener(RefreshBuff);
        RefreshBuff();
    }

    protected virtual void AddBuff()
    {
        if (buffApplied)
            return;

        buffApplied = true;
        ProcTalent();
    }

    public void RefreshBuff()
    {
        if(buffApplied)
           return;

        // The test is exact equality, so 49 out of 50 does not trigger it.
        if (runManager.PlayerInstance.CurrentResourceValue == runManager.PlayerInstance.MaxResourcePoints)
            AddBuff();
    }
}
