/*
 * Hooks resource regeneration and Night completion. On each regeneration tick it calls ProcTalent
 * with a default chance of 20%. Subclasses override OnNightComplete to undo what their procs
 * applied.
 */
using UnityEngine;

public abstract class OnMPRegenTalent : Talent
{
    protected virtual float ProcChance { get { return 0.2f; } }

    public override void Equip()
    {
        runManager.OnPlayerResourceRegenererated.AddListener(TryProc);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void TryProc()
    {
        if (Random.value > ProcChance) { return; }

        ProcTalent();
    }

    /// <summary>
    /// Empty here, so subclasses can call base safely and add their own reset.
    /// </summary>
    protected virtual void OnNightComplete()
    {

    }
}
