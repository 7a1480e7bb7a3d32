/*
 * Counts enemy kills reported by levelManager.OnEnemyKilled while equipped, procs once the count
 * reaches EffectiveEnemyKillsRequired, and then restarts from zero. A kill counts only if it
 * passes the ProcChance roll and EnemyMeetsRequirements. Bounty subclasses get a lowered
 * requirement from the character sheet.
 */
using UnityEngine;

public abstract class OnEnemyKilledTalent : Talent
{
    protected int killsSinceLastProc = 0;
    protected EnemyUnit mostRecentEnemyKilled = null;
    protected virtual bool IsBountyTalent
    {
        get
        {
            return false;
        }
    }
    public virtual int EffectiveEnemyKillsRequired
    {
        get
        {
            if(runManager == null)
            {
                return BaseEnemyKillsRequired;
            }
    
            if(!IsBountyTalent)
            {
                return BaseEnemyKillsRequired;
            }

            // Example: a base of 15 with a reduction of 3 needs 12 kills; with a reduction of 12
            // and a minimum of 5 it needs max(3, 5) = 5.
            return Mathf.Max(BaseEnemyKillsRequired - runManager.CharacterSheet.BountyRequirementReduction, runManager.CharacterSheet.MinimumBountyRequirement);
        }
    }
    public virtual int BaseEnemyKillsRequired
    {
        get
        {
            return 1;
        }
    }

    public virtual float ProcChance
    {
        get
        {
            return 1f;
        }
    }

    public override void Equip()
    {
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
    }

    public override void Unequip()
    {
        levelManager.OnEnemyKilled.RemoveListener(OnEnemyKilled);
    }

    public virtual void OnEnemyKilled(Unit enemy)
    {
        // This is stored for every kill, counted or not, so proc effects can use its position; the
        // cast assumes each reported unit is an EnemyUnit.
        mostRecentEnemyKilled = (EnemyUnit) enemy;

        if(Random.value <= ProcChance && EnemyMeetsRequirements(enemy))
        {
            killsSinceLastProc++;
        }

        // This check runs on every kill, so if the requirement drops below the stored count, the
        // next kill procs even without being counted.
        if(killsSinceLastProc >= EffectiveEnemyKillsRequired)
        {
            ProcTalent();
            killsSinceLastProc = 0;
        }
    }

    protected virtual bool EnemyMeetsRequirements(Unit enemy)
    {
        return true;
    }
}
