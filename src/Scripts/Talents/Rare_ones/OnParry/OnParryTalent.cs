/*
 * Calls ProcTalent on a player parry with probability ProcChance, listening from Equip until
 * Unequip.
 */
using UnityEngine;
using UnityEngine.Events;

abstract public class OnParryTalent : Talent
{
    virtual public float ProcChance => 1;

    override public void Equip()
    {
        runManager.OnPlayerParry.AddListener(OnPlayerParry);
    }

    override public void Unequip()
    {
        runManager.OnPlayerParry.RemoveListener(OnPlayerParry);
    }

    virtual protected void OnPlayerParry(Unit unit)
    {
        // With the default of 1, no Random.value exceeds it, so every parry procs; a value of 0.3
        // procs on roughly 30% of parries.
        if (Random.value > ProcChance)
        {
            return;
        }

        ProcTalent();
    }
}
