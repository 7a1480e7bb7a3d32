/*
 * Base class for talents triggered by killing elites. Equip subscribes to kills and to night
 * completion. OnNightComplete is an empty hook that subclasses override to undo per-night gains.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public abstract class OnEliteKilledTalent : Talent
{
    protected virtual float procChance => 1f;

    public override void Equip()
    {
        combatManager.OnAttackKilled.AddListener(OnAttackKilled);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public void OnAttackKilled(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;
        // Non-enemy units and enemies that are not elite never roll.
        if (enemy == null || !enemy.IsElite)
        {
            return;
        }

        // Random.value can reach 1, so the default procChance of 1 never skips.
        if (UnityEngine.Random.value > procChance)
        {
            return;
        }

        ProcTalent();
    }

    protected virtual void OnNightComplete()
    {
    }
}
