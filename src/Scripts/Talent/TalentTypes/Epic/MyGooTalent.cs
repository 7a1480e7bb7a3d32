/*
 * Adds bonus damage to hits from blob-based helpers. On each enemy hit, if the attack is a Helper
 * whose EnemyBasis reference name contains "Blob" or "Omegoo", the enemy takes 25% of its
 * effective maximum health as extra damage and the talent procs.
 */
using System.Collections.Generic;
using UnityEngine;


public class MyGooTalent : Talent
{
    const float MAXIMIM_HEALTH_POINT_RATIO = .25f;
    public override string ReferenceName => "My Goo";
    public override string Description => "Your Blob Helpers deal additional damage equal to " + (MAXIMIM_HEALTH_POINT_RATIO * 100f).ToString() + "% of enemies Maximum Health on hit";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new BlobsGameplayElement());

        return toReturn;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * MAXIMIM_HEALTH_POINT_RATIO);
    }

    public override void Equip()
    {
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
    }

    void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        Helper helper = attack as Helper;

        if (helper == null) return;

        if (helper.EnemyBasis == null) return;

        // Matching is a substring check, so any basis name that contains either word qualifies.
        if (!helper.EnemyBasis.ReferenceName.Contains("Blob") && !helper.EnemyBasis.ReferenceName.Contains("Omegoo")) return;

        EnemyUnit enemyUnit = enemy as EnemyUnit;

        if (enemyUnit == null) return;

        // Rounded to the nearest integer: 90 max HP gives 22.5, which Mathf.RoundToInt rounds to
        // 22 because ties go to the even number.
        int effectiveHP = Mathf.RoundToInt(enemyUnit.EffectiveMaxHealthPoints * MAXIMIM_HEALTH_POINT_RATIO);

        enemyUnit.TryTakeDamage(effectiveHP);

        base.ProcTalent();
    }
}
