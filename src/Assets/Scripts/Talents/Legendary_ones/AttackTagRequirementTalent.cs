/*
 * Applies a subclass bonus while enough attacks carrying a given tag are active, and removes it
 * when there are too few. Each fire or destroy event from the combat manager causes a recount.
 * With the defaults, the second active Gravestone calls ProcTalent and dropping back to one calls
 * RemoveProc.
 */
using UnityEngine;
using UnityEngine.Events;

abstract public class AttackTagRequirementTalent : Talent
{
    /// <summary>
    /// Stops the bonus being applied twice, or removed when it was never applied, while the count
    /// stays on one side of the threshold.
    /// </summary>
    bool hasProcced = false;

    public override string Description => "If there are at least " + CountRequired + " " + TagRequired + "s active ";

    virtual protected string TagRequired => "Gravestone";

    virtual protected int CountRequired => 2;

    public override string Enhancement => $"At least {CountRequired} {TagRequired}s grants ";

    public override void Equip()
    {
        combatManager.OnAttackFired.AddListener(OnAttackChanged);
        combatManager.OnAttackDestroyed.AddListener(OnAttackChanged);

        // Runs a check at equip time so that tagged attacks already in play count at once.
        RefreshStatus();
    }

	public override void Unequip()
	{
        combatManager.OnAttackFired.RemoveListener(OnAttackChanged);
        combatManager.OnAttackDestroyed.RemoveListener(OnAttackChanged);

        if (hasProcced)
        {
            RemoveProc();
        }
	}

    private void OnAttackChanged(Attack attack)
    {
        RefreshStatus();
    }

	private void RefreshStatus()
    {
        if (combatManager.GetAttackCountOfTag(TagRequired) >= CountRequired && !hasProcced)
        {
            ProcTalent();
        }

        if (combatManager.GetAttackCountOfTag(TagRequired) < CountRequired && hasProcced)
        {
            RemoveProc();
        }
    }

    override public void ProcTalent()
    {
        base.ProcTalent();

        hasProcced = true;
    }

    virtual protected void RemoveProc()
    {
        hasProcced = false;
    }
}
