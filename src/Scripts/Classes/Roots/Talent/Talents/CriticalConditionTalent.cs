/*
 * Listens for attack hits and kills any enemy struck by a critical hit while at or below 10% of
 * its health, then fires the talent's proc.
 */
using UnityEngine;

public class CriticalConditionTalent : Talent
{
    private const float INSTANT_KILL_THRESHOLD = 0.1f;

    public override string ReferenceName
    {
        get
        {
            return "Critical Condition";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you Critically Strike an enemy below " + 10f.ToString() + "% Health Points they instantly die";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 10f);
    }

    public override void Equip()
    {
        this.combatManager.OnAttackHitEnemy.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnAttackHitEnemy));
    }

    private void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        if (!attack.MostRecentCrit)
            return;
        EnemyUnit enemyUnit = enemy as EnemyUnit;
        // The comparison is strict, so an enemy at exactly 0.1, say 10 of 100 health, still dies;
        // non-enemy units are skipped.
        if ((object)enemyUnit == null || enemyUnit.CurrentHealthRatio > INSTANT_KILL_THRESHOLD)
            return;
        enemyUnit.Die(false);
        this.ProcTalent();
    }
}
